// Stand-in for EZData's lists: ItemsSourceBinding keeps one item per Collection element under its
// GameObject (made by the ListItemTemplate beside it, each with an ItemDataContext, named by its
// index), repositions the UIGrid/UITable there and centres an item on request; ListItemContent
// centres an item of that list.
using System.Collections.Generic;
using UnityEngine;

namespace EZData
{
	public class ListItemTemplate : MonoBehaviour
	{
		public GameObject Template;

		public virtual GameObject Instantiate(Context itemContext, int index)
		{
			if (Template == null) return null;
			GameObject go = Instantiate(Template);
			go.SetActive(true);
			go.AddComponent<ItemDataContext>().SetContext(itemContext, index);
			return go;
		}
	}

	public class ItemsSourceBinding : Binding
	{
		readonly List<GameObject> m_Items = new List<GameObject>();
		readonly List<object> m_Models = new List<object>();

		protected override void Bind(object member)
		{
			Collection c = member as Collection;
			if (c != null)
			{
				Watch(c, () => Sync(c.m_Items));
				c.Centered += Center;
				m_Unbind.Add(() => c.Centered -= Center);
			}
			Sync(c == null ? new List<object>() : c.m_Items);
		}

		void Sync(List<object> models)
		{
			int i = 0;
			while (i < models.Count || i < m_Models.Count)
			{
				if (i < models.Count && i < m_Models.Count && models[i] == m_Models[i]) i++;
				else if (i < m_Models.Count && (i >= models.Count || models.IndexOf(m_Models[i], i) < 0)) Drop(i);
				else Create(models[i], i++);
			}
			for (i = 0; i < m_Items.Count; i++) if (m_Items[i] != null) m_Items[i].name = i.ToString();
			UIGrid grid = GetComponent<UIGrid>();
			if (grid != null) grid.Reposition();
			UITable table = GetComponent<UITable>();
			if (table != null) table.Reposition();
		}

		void Create(object model, int index)
		{
			GameObject go = GetComponent<ListItemTemplate>().Instantiate(model as Context, index);
			if (go != null) go.transform.SetParent(transform, false);
			m_Items.Insert(index, go);
			m_Models.Insert(index, model);
		}

		void Drop(int index)
		{
			GameObject go = m_Items[index];
			m_Items.RemoveAt(index);
			m_Models.RemoveAt(index);
			if (go == null) return;
			go.transform.parent = null;
			Destroy(go);
		}

		// Springs the panel above so that the item is at the centre of its clip region.
		internal void Center(int index, float time)
		{
			if (this == null || index < 0 || index >= m_Items.Count || m_Items[index] == null) return;
			UIPanel panel = GetComponentInParent<UIPanel>();
			if (panel == null) return;
			Transform pt = panel.transform;
			Vector4 clip = panel.finalClipRegion;
			Vector3 offset = pt.InverseTransformPoint(m_Items[index].transform.position) - new Vector3(clip.x, clip.y, 0f);
			offset.z = 0f;
			SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, 4f / time);
		}
	}
}

public class ListItemContent : MonoBehaviour
{
	public void Init(int index) { GetComponent<EZData.ItemsSourceBinding>().Center(index, 0.4f); }
}
