/*
 * Keeps one UIPage from pages as the active page and fades pages in and out through their
 * CanvasGroup alpha, steered by the shared isMarkerVisible flag. Awake hides every page and
 * switches to startingPage. Each frame, Update may jump to a page named by the active page's
 * marker-visible or marker-invisible target. It then fades the active page toward 1 or 0 by its
 * visibility flags, while every page in inactivePages fades toward 0. ChangePage rebuilds that
 * inactive list and moves input blocking to the chosen page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BelsaTec{
	public class UIManager : MonoBehaviour {
		private const float pageFadeSpeed = 5f;

		/// <summary>
		/// Awake sets this, so it holds the instance that woke most recently and gives other
		/// scripts a global handle.
		/// </summary>
		public static UIManager instance;

		public UIPage[] pages;
		public UIPage startingPage;
		public bool isMarkerVisible;

		public UIPage activePage;
		List<UIPage> inactivePages;

		void Awake () {
			instance = this;
			inactivePages = new List<UIPage> ();
			foreach (UIPage uiPage in pages) {
				if(uiPage.canvasGroup == null){
					uiPage.canvasGroup = uiPage.gameObject.GetComponent<CanvasGroup> ();
				}
				// Starting every page at alpha 0 lets the starting page fade in instead of popping
				// on.
				uiPage.canvasGroup.alpha = 0;
			}
			ChangePage (startingPage.name);
		}

		void Update () {
			// A non-empty target name switches pages on the same frame the flag changes. Repeating
			// the call each frame does no harm, because ChangePage returns early when the target
			// is already active.
			if(isMarkerVisible && activePage.changePageWhenMarkerIsVisible.Length > 0){
				ChangePage (activePage.changePageWhenMarkerIsVisible);
			}
			if(!isMarkerVisible && activePage.changePageWhenMarkerIsInvisible.Length > 0){
				ChangePage (activePage.changePageWhenMarkerIsInvisible);
			}
			if(activePage != null){
				if(activePage.isOnlyVisibleWhenMarkerIsVisible){
					if(isMarkerVisible){
						// At 5 per second, a full fade from 0 to 1 takes 0.2 seconds; at 60 fps
						// each frame adds about 0.083.
						activePage.canvasGroup.alpha += Time.deltaTime * pageFadeSpeed;
					}else{
						activePage.canvasGroup.alpha -= Time.deltaTime * pageFadeSpeed;
					}
				}
				if(activePage.isOnlyVisibleWhenMarkerIsNotVisible){
					if(!isMarkerVisible){
						activePage.canvasGroup.alpha += Time.deltaTime * pageFadeSpeed;
					}else{
						activePage.canvasGroup.alpha -= Time.deltaTime * pageFadeSpeed;
					}
				}
				if(!activePage.isOnlyVisibleWhenMarkerIsVisible && !activePage.isOnlyVisibleWhenMarkerIsNotVisible){
					activePage.canvasGroup.alpha += Time.deltaTime * pageFadeSpeed;
				}
				activePage.canvasGroup.alpha = Mathf.Clamp01 (activePage.canvasGroup.alpha);
			}
			foreach (UIPage page in inactivePages) {
				page.canvasGroup.alpha -= Time.deltaTime * pageFadeSpeed;
				page.canvasGroup.alpha = Mathf.Clamp01 (page.canvasGroup.alpha);
			}
		}

		public void ChangePage(string pageName){

			if (activePage != null) {
				// Because names are compared, requesting the page that is already shown skips
				// DeactivatePage and ActivatePage and leaves its alpha untouched.
				if (activePage.name == pageName) {
					return;
				}
				activePage.DeactivatePage ();
			}

			// Pages whose name does not match go into inactivePages, so Update fades them out, and
			// only the match blocks raycasts. If no name matches, activePage keeps its old
			// reference even though that page is listed as inactive.
			inactivePages.Clear ();
			bool found = false;
			foreach (UIPage uiPage in pages) {
				if(uiPage.name != pageName){
					inactivePages.Add(uiPage);
					uiPage.canvasGroup.blocksRaycasts = false;
					uiPage.isActivePage = false;
				}else{
					activePage = uiPage;
					found = true;
					uiPage.canvasGroup.blocksRaycasts = true;
					uiPage.isActivePage = true;
					uiPage.gameObject.SetActive (true);
					uiPage.ActivatePage ();
				}
			}
			if(!found){
				Debug.Log("UIPage " + pageName + " not found");
			}
		}
	}
}
