using UnityEngine;

namespace BelsaTec{
	public delegate void UIPageEvent();

	/// <summary>
	/// One page of the UI. UIManager fades its canvasGroup and calls ActivatePage and DeactivatePage as
	/// it changes pages.
	/// </summary>
	public class UIPage : MonoBehaviour {
		public CanvasGroup canvasGroup;
		public bool isActivePage;
		public bool isOnlyVisibleWhenMarkerIsVisible;
		public bool isOnlyVisibleWhenMarkerIsNotVisible;
		// Names of the pages to jump to when the marker shows or hides; empty means stay.
		public string changePageWhenMarkerIsVisible = "";
		public string changePageWhenMarkerIsInvisible = "";

		public event UIPageEvent OnUIPageActivated;
		public event UIPageEvent OnUIPageDeactivated;

		public void ActivatePage(){
			if(OnUIPageActivated != null) OnUIPageActivated();
		}

		public void DeactivatePage(){
			if(OnUIPageDeactivated != null) OnUIPageDeactivated();
		}

		// The nearest page on this transform or its parents, or null.
		public static UIPage FindParentPage(Transform child){
			for(Transform t = child; t != null; t = t.parent){
				UIPage page = t.GetComponent<UIPage>();
				if(page != null) return page;
			}
			return null;
		}
	}
}
