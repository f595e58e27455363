// Namespaces the scripts name in using lines; nothing is taken from them.
namespace BigNum { }
namespace PublicUtil { }
namespace PSpine { }
namespace Assets.Scripts.Common.Spine { }
