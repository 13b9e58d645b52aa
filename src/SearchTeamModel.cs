/*
 * Holds the bindable state behind a team search screen: the typed query, result heading, no-result
 * notice, button sprite, result rows, and advanced filters for a medal threshold, a member-count
 * range and a joinable-only switch. Each public value wraps an EZData Property, and reading or
 * writing the plain property goes through that Property object. Search reads the query and the
 * current filter values and sends one "SearchTeam" request through the Client singleton; it does
 * not fill Table itself. teamMedalList must be filled, and SearchMedalIndex must point inside it,
 * before Search or UpdateSearchMedal run, because both index the list directly.
 */
using System.Collections.Generic;
using EZData;
using MyDebug;
using UnityEngine;
using Debug = MyDebug.Debug;

   public class SearchTeamModel : Context
   {
      private readonly Property<string> _privateSearchInputProperty = new Property<string>();
      private readonly Property<string> _privateSearchResultLabelProperty = new Property<string>();
      private readonly Property<bool> _privateNoResultFoundVisibleProperty = new Property<bool>();
      private readonly Property<string> _privateButtonSpriteProperty = new Property<string>();
      /// <summary>
      /// Result rows; the page logic reuses entries across updates and hides the extras instead of
      /// removing them, so Count can exceed the number of rows on screen.
      /// </summary>
      private readonly Collection<TeamLeaderboardItemModel> _privateTable = new Collection<TeamLeaderboardItemModel>(false);
      private readonly Property<bool> _privateShowAdvancedOptionsProperty = new Property<bool>();
      /// <summary>
      /// Medal thresholds that the medal selector cycles through; an entry of 0 is shown as the
      /// localized "NoRequire" text by UpdateSearchMedal.
      /// </summary>
      public List<int> teamMedalList = new List<int>();
      private readonly Property<string> _privateSearchMedalProperty = new Property<string>();
      private readonly Property<int> _privateMemberMinProperty = new Property<int>();
      private readonly Property<int> _privateMemberMaxProperty = new Property<int>();
      private readonly Property<bool> _privateIsCanJoinOnlyProperty = new Property<bool>();
      private readonly Property<string> _privateCanJoinButtonTextProperty = new Property<string>();
      
      public Property<string> SearchInputProperty
      {
         get { return _privateSearchInputProperty; }
      }
      
      public string SearchInput
      {
         get
         {
            return SearchInputProperty.GetValue();
         }
         set
         {
            SearchInputProperty.SetValue(value);
         }
      }
      
      public Property<string> SearchResultLabelProperty
      {
         get { return _privateSearchResultLabelProperty; }
      }
      
      public string SearchResultLabel
      {
         get
         {
            return SearchResultLabelProperty.GetValue();
         }
         set
         {
            SearchResultLabelProperty.SetValue(value);
         }
      }
      
      public Property<bool> NoResultFoundVisibleProperty
      {
         get { return _privateNoResultFoundVisibleProperty; }
      }
      
      public bool NoResultFoundVisible
      {
         get
         {
            return NoResultFoundVisibleProperty.GetValue();
         }
         set
         {
            NoResultFoundVisibleProperty.SetValue(value);
         }
      }
      
      public Property<string> ButtonSpriteProperty
      {
         get { return _privateButtonSpriteProperty; }
      }
      
      public string ButtonSprite
      {
         get
         {
            return ButtonSpriteProperty.GetValue();
         }
         set
         {
            ButtonSpriteProperty.SetValue(value);
         }
      }
      
      public Collection<TeamLeaderboardItemModel> Table
      {
         get { return _privateTable; }
      }

      /// <summary>
      /// The input is trimmed first. A leading "#" followed by at least one more character switches
      /// to a tag search and drops the "#", so "#ABC" sends type "Tag" with key "ABC", while "#"
      /// alone stays a name search for "#". Null, empty or whitespace-only input sends nothing.
      /// </summary>
      public void Search()
      {
         NoResultFoundVisible = false;
         string inputText = SearchInput;

         if (!string.IsNullOrEmpty(inputText))
         {
            inputText = inputText.Trim();
            if (inputText.Length > 0)
            {
               // Starting a search collapses the advanced options panel.
               ShowAdvancedOptions = false;

               string type = "Name";
               string searchKey = inputText;

               if (inputText.StartsWith("#") && inputText.Length > 1)
               {
                  type = "Tag";
                  searchKey = searchKey.Substring(1);
               }

               if (searchKey.Length > 0 )
               {
                  Debug.Log(SearchMedalIndex );
                  Debug.Log(teamMedalList[SearchMedalIndex]);
                  // The medal sent is the threshold value at SearchMedalIndex, not the index
                  // itself, and the joinable-only flag is sent as 1 or 0. Both member bounds come
                  // from the current MemberMin and MemberMax.
                  MonoSingleton<Client>.inst.Request("SearchTeam",
                     type, searchKey, teamMedalList[SearchMedalIndex], MemberMin, MemberMax, IsCanJoinOnly?1:0);
               }
            }
         }
      }
      
      public Property<bool> ShowAdvancedOptionsProperty
      {
         get { return _privateShowAdvancedOptionsProperty; }
      }
      
      public bool ShowAdvancedOptions
      {
         get
         {
            return ShowAdvancedOptionsProperty.GetValue();
         }
         set
         {
            ShowAdvancedOptionsProperty.SetValue(value);
         }
      }

      /// <summary>
      /// Opening the advanced panel hides the no-result notice; closing it leaves the notice
      /// unchanged.
      /// </summary>
      public void ToggleAdvanced()
      {
         ShowAdvancedOptions = !ShowAdvancedOptions;
         if (ShowAdvancedOptions)
         {
            NoResultFoundVisible = false;
         }
      }

      /// <summary>
      /// Position in teamMedalList; the two switch handlers wrap it at both ends so it stays
      /// between 0 and Count - 1.
      /// </summary>
      public int SearchMedalIndex { get; set; }

      /// <summary>
      /// Steps back one threshold with wraparound: at index 0 it jumps to the last entry, for
      /// example 1000 when the list has 1001 entries. The label is then refreshed.
      /// </summary>
      public void OnTapSwitchMedalLeftHandler()
      {
         int medalCount = teamMedalList.Count;
         if (SearchMedalIndex  == 0)
         {
            SearchMedalIndex  = medalCount - 1;
         }
         else
         {
            SearchMedalIndex--;
         }
         UpdateSearchMedal();
      }

      /// <summary>
      /// Steps forward one threshold; from the last index it wraps back to 0 before the label is
      /// refreshed.
      /// </summary>
      public void OnTapSwitchMedalRightHandler()
      {
         int medalCount = teamMedalList.Count;
         if (SearchMedalIndex == medalCount-1)
         {
            SearchMedalIndex  = 0;
         }
         else
         {
            SearchMedalIndex++;
         }
         UpdateSearchMedal();
      }

      /// <summary>
      /// A threshold of 0 shows the localized "NoRequire" text; any other value is shown as its
      /// number, so 300 becomes "300".
      /// </summary>
      public void UpdateSearchMedal()
      {
         SearchMedal = teamMedalList[SearchMedalIndex] == 0 ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NoRequire") : teamMedalList[SearchMedalIndex].ToString();
      }
      
      public Property<string> SearchMedalProperty
      {
         get { return _privateSearchMedalProperty; }
      }
      
      public string SearchMedal
      {
         get
         {
            return SearchMedalProperty.GetValue();
         }
         set
         {
            SearchMedalProperty.SetValue(value);
         }
      }
      
      public Property<int> MemberMinProperty
      {
         get { return _privateMemberMinProperty; }
      }
      
      public int MemberMin
      {
         get
         {
            return MemberMinProperty.GetValue();
         }
         set
         {
            MemberMinProperty.SetValue(value);
         }
      }
      
      public Property<int> MemberMaxProperty
      {
         get { return _privateMemberMaxProperty; }
      }
      
      public int MemberMax
      {
         get
         {
            return MemberMaxProperty.GetValue();
         }
         set
         {
            MemberMaxProperty.SetValue(value);
         }
      }

      /// <summary>
      /// Decrements, then clamps to the range from 1 to MemberMax. A minimum of 1 stays at 1, and
      /// the minimum never ends up above the maximum.
      /// </summary>
      public void OnTapSwitchMemberMinLeftHandler()
      {
         MemberMin--;
         MemberMin = Mathf.Clamp(MemberMin,1,MemberMax);
      }
      
      /// <summary>
      /// The maximum is clamped between MemberMin and the configured MaxTeamMembers, so lowering it
      /// stops at the current minimum.
      /// </summary>
      public void OnTapSwitchMemberMaxLeftHandler()
      {
         MemberMax--;
         MemberMax = Mathf.Clamp(MemberMax,MemberMin,DataMgrSingleton<UtilArgs>.Inst.MaxTeamMembers);
      }
      
      /// <summary>
      /// Raising the minimum stops at MemberMax; with both set to 5, a tap leaves the minimum at 5.
      /// </summary>
      public void OnTapSwitchMemberMinRightHandler()
      {
         MemberMin++;
         MemberMin = Mathf.Clamp(MemberMin,1, MemberMax);
      }
      
      /// <summary>
      /// Raising the maximum stops at the configured team size limit.
      /// </summary>
      public void OnTapSwitchMemberMaxRightHandler()
      {
         MemberMax++;
         MemberMax = Mathf.Clamp(MemberMax,MemberMin,DataMgrSingleton<UtilArgs>.Inst.MaxTeamMembers);
      }

      /// <summary>
      /// Each call flips the filter and relabels its button: "OpenLabel" text when the filter is
      /// on, "CloseLabel" text when it is off.
      /// </summary>
      public void ClickCanJoinOnly()
      {
         IsCanJoinOnly = !IsCanJoinOnly;
         CanJoinButtonText = IsCanJoinOnly? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OpenLabel"):MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CloseLabel");
      }
      
      public Property<bool> IsCanJoinOnlyProperty
      {
         get { return _privateIsCanJoinOnlyProperty; }
      }
      
      public bool IsCanJoinOnly
      {
         get
         {
            return IsCanJoinOnlyProperty.GetValue();
         }
         set
         {
            IsCanJoinOnlyProperty.SetValue(value);
         }
      }
      
      public Property<string> CanJoinButtonTextProperty
      {
         get { return _privateCanJoinButtonTextProperty; }
      }
      
      public string CanJoinButtonText
      {
         get
         {
            return CanJoinButtonTextProperty.GetValue();
         }
         set
         {
            CanJoinButtonTextProperty.SetValue(value);
         }
      }
   }
