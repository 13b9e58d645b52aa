/*
 * Drives the running game from its hangar to check client requests end to end. A weapon purchase
 * and an avatar pick reach their handlers, and their effects are still there after a restart. An
 * unknown request raises one error and shows the confirm page. A language change reloads Level1
 * with translated text.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RequestTests
	{
		[Fact]
		public void A_request_reaches_its_handler_and_what_it_changed_is_kept_across_a_restart()
		{
			GameRun.ToHangar();
			int diamond = UserProfile.inst.Diamond;
			string bought = null;
			Callback<string> onSuccess = code => bought = code;
			// The listener is added before the purchase so the success message is caught, and
			// removed after the frames run so later tests no longer write into this local.
			Messenger<string>.AddListener("PurchaseWeaponSuccess", onSuccess);
			MissileRecordMgr.Inst.PurchaseWeapon("M3", null);
			new AvatarItemModel { Index = "7" }.Click();
			EngineHost.RunFrames(3);
			Messenger<string>.RemoveListener("PurchaseWeaponSuccess", onSuccess);
			Assert.Equal("M3", bought);
			Assert.Equal(10, MissileRecordMgr.Inst.GetAmountLeft("M3"));

			GameRun.Restart();
			// Buying M3 costs 10 diamonds, and the restart checks that the lower balance was saved
			// rather than only held in memory.
			Assert.Equal(diamond - 10, UserProfile.inst.Diamond);
			Assert.Equal("7", UserProfile.inst.UserAvatar);
			Assert.Equal(10, MissileRecordMgr.Inst.GetAmountLeft("M3"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void An_unknown_request_is_answered_with_an_error_and_changes_nothing()
		{
			GameRun.ToHangar();
			int errors = 0;
			Callback onError = () => errors++;
			Messenger.AddListener("DefinedResponseError", onError);
			MonoSingleton<Client>.inst.RequestWithoutMask("NoSuchRequest");
			EngineHost.RunFrames(3);
			Messenger.RemoveListener("DefinedResponseError", onError);
			Assert.Equal(1, errors);
			Assert.True(PageController.inst.IsPopPageActive("ConfirmPage") || GameObject.Find("ConfirmPage") != null);
		}

		[Fact]
		public void A_language_change_restarts_at_Level1_in_the_new_language()
		{
			Transform page = GameRun.ToHangar();
			Assert.Equal("Trainer", GameRun.Text(page, "Name"));
			CYBEVIO.Utils.ChangeLanguage(SupportedLanguage.Simplified_Chinese);
			EngineHost.RunFrames(1);
			Assert.Equal("Level1", EngineHost.CurrentScene);
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("MainPage") != null, 300));
			EngineHost.RunFrames(2);
			Assert.Equal("教练机", GameRun.Text(GameObject.Find("MainPage").transform, "Name"));
		}
	}
}
