/*
 * Shows one named inner page at a time inside a page. Init runs once: it gathers the SubInnerPage
 * children already in the hierarchy, links them to this page, files them by name, hides them and
 * calls OnCreate. ShowSub stores the data, runs Init and calls OnBringIn, which reads this page's
 * key from the data to pick the inner page. ShowSubInnerPage reuses a filed inner page or creates
 * one through PageController, shows it, then hides the one shown before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = MyDebug.Debug;

public abstract class SubPage : BasePage {
		public string subPageName;
		[HideInInspector]
		public BasePage basePage;

		private Dictionary<string, SubInnerPage> subInnerPageMaps = new Dictionary<string, SubInnerPage> ();
		protected string currentSubInnerPageName = string.Empty;

		void Init(PageData data){
				if(!inited){
						SubInnerPage[] subInnerPages = GetComponentsInChildren<SubInnerPage> ();
						for(int i = 0; i < subInnerPages.Length; i ++){
								subInnerPages[i].subPage = this;
								subInnerPages[i].pageName = pageName;
								if (!String.IsNullOrEmpty (subInnerPages [i].subInnerPageName)) {
										// If two children share a name, the later one in the
										// search order replaces the earlier one in the map.
										subInnerPageMaps [subInnerPages [i].subInnerPageName] = subInnerPages [i];
										SetActive (subInnerPages [i].gameObject, false);
								} else {
										Debug.LogError ("SubInnerPageName 需要设置");
								}
						}
						// OnCreate runs before inited is set, so it happens once, on the first
						// ShowSub.
						OnCreate (data);
						inited = true;
				}
		}

		public void ShowSub(PageData data){
				this.data = data;
				Init (data);
				shown = true;
				OnBringIn (data);
		}

		public void HideSub(PageData data){
				// Nothing is dismissed unless ShowSub has run at least once.
				if(inited && shown){
						OnDismiss (data);
				}
		}

		public override void OnBringIn(PageData data){
				string key = PageData.SubInnerPageKey (subPageName);
				if(data.ContainsKey(key)){
						// Only a string value picks an inner page; an Int32 value just logs an
						// error and any other type is ignored.
						if(data[key].GetType() == typeof(Int32)){
								Debug.LogError("SubInnerPage 使用名称来表示，Id在动态加载的地方不能使用");
						}else if(data[key].GetType() == typeof(string)){
								ShowSubInnerPage(data[key].ToString(), data);
						}
				}
		}

		public void ShowSubInnerPage(string subInnerPageName){
				ShowSubInnerPage (subInnerPageName, data);
		}

		void ShowSubInnerPage(string subInnerPageName, PageData data){
				SubInnerPage subInnerPage;
				if(subInnerPageMaps.ContainsKey(subInnerPageName)){
						subInnerPage = subInnerPageMaps [subInnerPageName];
				}else{
						// A name not found among the children is loaded on demand and placed under
						// this page with unit scale, position (1,1,1) and no rotation.
						GameObject gameObject = PageController.inst.CreateSubGameObject (subInnerPageName);
						gameObject.transform.parent = this.gameObject.transform;
						gameObject.transform.localScale = Vector3.one;
						gameObject.transform.localPosition = Vector3.one;
						gameObject.transform.localRotation = Quaternion.identity;
						subInnerPage = gameObject.GetComponent<SubInnerPage> ();
						// If the created object has no SubInnerPage component, it is neither filed
						// nor shown.
						if (subInnerPage != null) {
								subInnerPage.subPage = this;
								subInnerPage.pageName = pageName;
								subInnerPage.subInnerPageName = subInnerPageName;
								subInnerPageMaps [subInnerPageName] = subInnerPage;
						}
				}

				if (subInnerPage != null) {
						SetActive (subInnerPage.gameObject, true);
						subInnerPage.ShowSubInner (data);
				}

				// The new page is shown before the old one is hidden. With "A" current, showing
				// "B" activates B, deactivates A, then records "B"; showing "A" again leaves it
				// active.
				if (!String.IsNullOrEmpty (currentSubInnerPageName) && currentSubInnerPageName != subInnerPageName) {
						SetActive (subInnerPageMaps [currentSubInnerPageName].gameObject, false);
						subInnerPageMaps [currentSubInnerPageName].HideSubInner (data);
				}
				currentSubInnerPageName = subInnerPageName;
		}
}
