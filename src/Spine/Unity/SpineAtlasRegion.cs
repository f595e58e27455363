using UnityEngine;

namespace Spine.Unity
{ 
	/// <summary>
	/// 이 애트리뷰트를 추가한 스트링을 인스펙터에 팝업 메뉴로 표시한다.
	/// 애트리뷰트에 지정된 스트링 프로퍼티는 spine Atlas 로부터 자동으로 가져온다. 
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute
	{
		/// <summary>
		/// Name of the field holding the Spine atlas that the popup's region names come from.
		/// </summary>
		public string	atlasAssetField;

		public SpineAtlasRegion( string atlasAssetField = "" )
		{
			this.atlasAssetField = atlasAssetField;
		}
	}
}
