// Part of the game's back end stand-in: accounts. A social sign-in's id is bound to one player; a security code, kept in
// GameServer.json under "securityCodes" by the player who made it, moves that player to another device.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class GameServer
{
	// How long a security code holds (seconds); a wrong or late one is refused in the words of the client's own key.
	const double SecurityCodeLife = 600;
	const string BadCode = "SecurityCodeInvalidMsg";

	static partial class Requests
	{
		// An id no other player holds is bound to this one; one that another holds is offered to switch to.
		static void CheckAccount(List<object> a)
		{
			string holder = Table(store, "players").Where(p => p.Key != userId && S(a, 0).Equals(((Dictionary<string, object>)p.Value).GetValueOrDefault("SocialUserId")))
				.Select(p => p.Key).FirstOrDefault();
			if (holder != null)
			{
				Reply("OfferSwitchAccount", holder);
				return;
			}
			caller["SocialUserId"] = S(a, 0);
			Echo("SocialUserId");
			Reply("Broadcast", "BindingSuccess");
		}

		// Twelve digits, in place of the player's last code; none once the player is linked to another device.
		static void CreateSecurityCode(List<object> a)
		{
			Allow(Int(caller, "Linked") == 0);
			string code = string.Concat(Enumerable.Range(0, 12).Select(i => dice.Next(10)));
			double expireAt = Now + SecurityCodeLife;
			Table(store, "securityCodes")[userId] = new Dictionary<string, object> { { "code", code }, { "expireAt", expireAt } };
			Reply("UpdateSecurityCode", new List<object> { code, expireAt });
		}

		// A code in time marks its player linked, and this device becomes his.
		static void LinkToOtherDevice(List<object> a)
		{
			var codes = Table(store, "securityCodes");
			string owner = codes.Where(c => S(a, 0).Equals(((Dictionary<string, object>)c.Value)["code"]) && Convert.ToDouble(((Dictionary<string, object>)c.Value)["expireAt"]) > Now)
				.Select(c => c.Key).FirstOrDefault();
			if (owner == null) throw new Refused(BadCode);
			codes.Remove(owner);
			((Dictionary<string, object>)Table(store, "players")[owner])["Linked"] = 1;
			Reply("SwitchAccount", owner);
		}
	}
}
