/*
 * Fills a PVP scoreboard from the current battle's players each time the page is enabled. Players
 * whose camp equals GameInfo.inst.camp go to the friend table of the PVPScoreMode bound in Awake,
 * and the rest go to the enemy table. Existing rows are updated in place by position and missing
 * ones are appended. Unused slot objects are then hidden, both grids reposition, and a score
 * string is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPScorePage : BasePage {
	private PVPScoreMode rootDataModel; // 绑定数据模型
	public GameObject[] teammateItems;
	public GameObject[] enemyItems;
	public UIGrid teammateGrid;
	public UIGrid enemyGrid;

	private void Awake() {
		// Unity runs Awake before OnEnable, so the model is bound before the first RefreshPage.
		// Because it is built once, its tables and rows persist across later enables.
		rootDataModel = new PVPScoreMode ();
		View.SetContext (rootDataModel);
	}

	private void OnEnable() {
		RefreshPage ();
	}

	public override void OnCreate (PageData data)
	{
		
	}

	public override void OnDismiss (PageData param) {
		base.OnDismiss (param);
		HideAllPopDialog ();
	}

	private void RefreshPage() {
		int idxFriends = 0; 
		int idxEnemys = 0;
		List<PlayerInfo> infos = PvpController.Inst.GetAllBattlePlayer ();
		List<PvpScoreItem> enemy = new List<PvpScoreItem> ();
		int friendScore = 0;
		int enemyScore = 0;
		foreach (PlayerInfo item in infos) {
			PvpScoreItem scoreitem = new PvpScoreItem (item);
			// Friendly rows are matched by arrival order through idxFriends. Enemies are buffered
			// and matched the same way in the loop below.
			if (item.camp == GameInfo.inst.camp) {
				friendScore += item.deadNum;
				// A reused row gets only Kill and Death copied; its name, level and team fields
				// keep the values it had when it was added.
				PvpScoreItem	friendItem = (PvpScoreItem)rootDataModel.TableFriends.GetItem (idxFriends);
				if (friendItem != null) {
					friendItem.Kill = scoreitem.Kill;
					friendItem.Death = scoreitem.Death;
				} else {
					rootDataModel.TableFriends.Add (scoreitem);
				}
				idxFriends++;
			} else {
				enemyScore += item.deadNum;
				enemy.Add (scoreitem);
			}
		}
		for (int i = 0; i < enemy.Count; i++) {
			PvpScoreItem enemyItem = (PvpScoreItem)rootDataModel.TableEnemys.GetItem (i);
			if (enemyItem != null) {
				enemyItem.Kill = enemy[i].Kill;
				enemyItem.Death = enemy[i].Death;
			} else {
				rootDataModel.TableEnemys.Add (enemy[i]);
			}

			idxEnemys++;
		}
		// 隐藏无玩家数据
		for (int i = idxFriends, iMax = teammateItems.Length; i < iMax; i++) {
			teammateItems [i].SetActive (false);
		}
		for (int i = idxEnemys, iMax = enemyItems.Length; i < iMax; i++) {
			enemyItems [i].SetActive (false);
		}
		// 刷新UIGrid
		teammateGrid.repositionNow = true;
		enemyGrid.repositionNow = true;
		// 显示比分内容
		rootDataModel.Score = string.Format ("{0} : {1}",enemyScore, friendScore);
	}

	/// <summary>
	/// Called on dismiss so that no row's info dialog is still open the next time the page shows.
	/// </summary>
	private void HideAllPopDialog() {
		for (int i = 0, iMax = rootDataModel.TableFriends.Count; i < iMax; i++) {
			PvpScoreItem item = (PvpScoreItem)rootDataModel.TableFriends.GetItem (i);
			item.DisplayInfoDialog = false;
		}
		for (int i = 0, iMax = rootDataModel.TableEnemys.Count; i < iMax; i++) {
			PvpScoreItem item = (PvpScoreItem)rootDataModel.TableEnemys.GetItem (i);
			item.DisplayInfoDialog = false;
		}
	}
}
