/*
 * Keeps a UIPanel's depth at its parent panel's depth plus a fixed offset, applying it at Start
 * and whenever SetDepth is called, including in edit mode.
 */
using UnityEngine;

//粗粒度的Panel深度控制器
[ExecuteInEditMode]
public class PanelDepthController : MonoBehaviour {
	//依赖的Panel
	public UIPanel parent;

	public int depth;

	//只是存着Panel, 不安全
	[HideInInspector]
	public UIPanel myPanel;

	// Use this for initialization
	void Awake () {
		Init();
	}

	void Init(){
		if(this.myPanel == null){
			this.myPanel  = GetComponent<UIPanel>();
		}
	}

	public void SetDepth(){
		Init();
		// Nothing changes if either panel is missing. For example, a parent depth of 20 and an
		// offset of 5 give 25.
		if(this.myPanel != null && this.parent != null)
			this.myPanel.depth = this.parent.depth + this.depth;
	}

	void Start(){
		//只在启动的时候设置一次，以后按需设置
		this.SetDepth();
	}

}
