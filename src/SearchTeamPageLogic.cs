/*
 * Runs the team search page. Awake creates a SearchTeamModel, binds it to the view, seeds the
 * medal thresholds and member filters, and subscribes to two Messenger events. Both events deliver
 * team lists: one carries search results and the other carries joinable recommendations.
 * Coroutines copy each list into the model's Table and then refresh the grid and scroll layout.
 * Submitting the input field calls the model's Search, and entering the page requests
 * recommendations only when the player has no team. The listeners added in Awake are removed in
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = MyDebug.Debug;

   public class SearchTeamPageLogic : ItemListPage
   {
      public UIInput input;
      /// <summary>
      /// Created in Awake; the later page callbacks use it and expect it to be set already.
      /// </summary>
      private SearchTeamModel model;
      
      private void Awake()
      {
         model = new SearchTeamModel();
         View.SetContext(model);
         Messenger<List<SearchTeam>>.AddListener("UpdateSearchTeamResult", UpdateSeachItems);
         Messenger<List<SearchTeam>>.AddListener("UpdateCanJoinedTeamsResult", UpdateCanJoinedItems);
         model.teamMedalList.Clear();
         // Builds the thresholds 0, 100, 200 and so on up to 100000 inclusive, which is 1001
         // entries; index 0 holds 0, meaning no requirement.
         for (int i = 0; i <= 100000; i+= 100)
         { 
            model.teamMedalList.Add(i);
         }
         // Sets the medal label for index 0 before any tap happens.
         model.UpdateSearchMedal();
         // Flips the joinable-only filter and sets its button text in one step, so the text
         // matches the starting state.
         model.ClickCanJoinOnly();
         model.MemberMin = 1;
         model.MemberMax = DataMgrSingleton<UtilArgs>.Inst.MaxTeamMembers;
      }

      public override void OnCreate(PageData data)
      {
         // Sets the button sprite for the field's initial value before the change events are
         // hooked up.
         OnInputChange();
         EventDelegate.Add(input.onChange, OnInputChange);
         EventDelegate.Add(input.onSubmit, OnSubmit);
      }

      public override void OnBringIn(PageData data)
      {
         model.NoResultFoundVisible = false;
         // Players already in a team get no recommendation request and an empty heading.
         if (!MonoSingleton<TeamManager>.inst.IsInTeam)
         {
            model.SearchResultLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RecommendResultLabel");
            Singleton<TeamSearchResultManager>.inst.GetCanJoinedTeams();
         }
         else
         {
            model.SearchResultLabel = string.Empty;
         }
      }

      private void UpdateSeachItems(List<SearchTeam> result)
      {
         // Unity cannot start a coroutine on an inactive object, so results that arrive while the
         // page is hidden are dropped.
         if (gameObject.activeInHierarchy)
         {
            StartCoroutine(UpdateSearchTeamResult(result));
         }
      }

      private IEnumerator UpdateSearchTeamResult(List<SearchTeam> result)
      {
         model.SearchResultLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("FindResultLabel");
         bool hasResult = false;
         int index = 0;

         for (int i = 0; i < result.Count; ++i)
         {
            // Teams whose TeamRequire is above the player's VSPoint are skipped when the filter is
            // on. They take no row, so index counts only the rows shown.
            if (model.IsCanJoinOnly && result[i].TeamRequire > UserProfile.inst.VSPoint)
            {
               continue;
            }
            hasResult = true;
            TeamLeaderboardItemModel item = GetTeamItem(index);
            DisplaySearchResultItem(item, result[i], index);
            ++index;
         }

         // Rows left over from a longer earlier list are hidden rather than removed, so
         // GetTeamItem can reuse them later.
         for (int i = index; i < model.Table.Count; ++i)
         {
            TeamLeaderboardItemModel item = model.Table.GetItem(i);
            item.Visible = false;
         }

         model.NoResultFoundVisible = !hasResult;
				
         if (grid != null)
         {
            // The grid is repositioned one frame after the rows change.
            yield return Yielders.EndOfFrame;
            grid.repositionNow = true;
         }

         if (listItemContent != null)
         {
            yield return Yielders.EndOfFrame;
            // Passes the index of the last shown row, which is -1 when no rows were shown.
            listItemContent.Init(index - 1);
         }
         // After every update, the scroll view springs to the same fixed offset.
         SpringPanel.Begin(scrollView.gameObject, new Vector3(0, -162, 0), 13f);
      }
      
      private void UpdateCanJoinedItems(List<SearchTeam> result)
      {
         if (gameObject.activeInHierarchy)
         {
            StartCoroutine(UpdateCanJoinedTeamsResult(result));
         }
      }

      /// <summary>
      /// Follows the same steps as UpdateSearchTeamResult but applies no joinable filter and always
      /// hides the no-result notice.
      /// </summary>
      private IEnumerator UpdateCanJoinedTeamsResult(List<SearchTeam> result)
      {
         Debug.Log(result.Count);
         model.SearchResultLabel = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RecommendResultLabel");
         model.NoResultFoundVisible = false;
         int index = 0;

         for (int i = 0; i < result.Count; ++i)
         {
            TeamLeaderboardItemModel item = GetTeamItem(index);
            DisplaySearchResultItem(item, result[i], index);
            ++index;
         }

         for (int i = index; i < model.Table.Count; ++i)
         {
            TeamLeaderboardItemModel item = model.Table.GetItem(i);
            item.Visible = false;
         }
				
         if (grid != null)
         {
            yield return Yielders.EndOfFrame;
            grid.repositionNow = true;
         }
         Debug.Log(index);
         if (listItemContent != null)
         {
            yield return Yielders.EndOfFrame;
            listItemContent.Init(index - 1);
         }
         SpringPanel.Begin(scrollView.gameObject, new Vector3(0, -162, 0), 13f);
      }

      /// <summary>
      /// Returns the existing row at index, or appends a new one. Callers ask for 0, 1, 2 in order,
      /// so an appended row always lands at the requested index.
      /// </summary>
      private TeamLeaderboardItemModel GetTeamItem(int index)
      {
         TeamLeaderboardItemModel item;
         if (model.Table.Count > index)
         {
            item = model.Table.GetItem(index);
         }
         else
         {
            item = new TeamLeaderboardItemModel();
            model.Table.Add(item);
         }
         return item;
      }
		
      private void DisplaySearchResultItem(TeamLeaderboardItemModel item, SearchTeam dataItem, int index)
      {
         item.teamId = dataItem.TeamId;
         item.TeamName = dataItem.TeamName;
         item.TeamAvatar = dataItem.TeamAvatar;
         item.TeamPoint = dataItem.TeamPoint;
         item.TeamType = UIDataUtils.GetTeamType((int)dataItem.TeamType);
         item.TeamMemberCount = dataItem.TeamMemberCount;
         item.region = dataItem.region;
         item.BKGColor = Color.white;
         // The background sprite depends on the row position.
         item.BKGSprite = UIDataUtils.GetItemBKGSprite(index);
         item.pageName = pageName;
         item.subPageName = subPageName;
         item.Visible = true;
      }

      private void OnInputChange()
      {
         string inputText = input.value;
			
         // Any non-blank text gives the green button; null, empty or whitespace-only text gives
         // the gray one.
         if (!string.IsNullOrEmpty(inputText)
             && inputText.Trim().Length > 0)
         {
            model.NoResultFoundVisible = false;
            model.ButtonSprite = "H_BTN_Green_S";
         }
         else
         {
            model.ButtonSprite =  "H_BTN_Gray_S";
         }
      }
		
      /// <summary>
      /// Blank input is ignored inside Search, so submitting an empty field sends no request.
      /// </summary>
      private void OnSubmit()
      {
         model.Search();
      }
		
      private void OnDestroy()
      {
         Messenger<List<SearchTeam>>.RemoveListener("UpdateSearchTeamResult", UpdateSeachItems);
         Messenger<List<SearchTeam>>.RemoveListener("UpdateCanJoinedTeamsResult", UpdateCanJoinedItems);
      }
   }
