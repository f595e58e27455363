// Stand-in for the IGAWorks Android plug-in (IgaworksUnityAOS.IgaworksUnityPluginAOS): records nothing.
namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() { }

        public class Common
        {
            public static void startSession() { }
            public static void endSession() { }
        }
    }
}
