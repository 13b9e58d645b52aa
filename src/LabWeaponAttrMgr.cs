/*
 * Loads the "labWeaponAttr" XML config into per-level stats for cannon and missile batteries and
 * into per-warship cannon and missile counts, then answers lookups from those in-memory tables.
 * LoadConfig fills four collections that all the getters only read. Each child of the XML root is
 * a section picked by its element name: "cannon" and "missile" hold one element per level, and
 * "warship" holds one element per ship. The level lookups return the first match, and the count
 * lookups return 0 for ships not in the config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;

public class LabWeaponAttrMgr : DataMgrSingleton<LabWeaponAttrMgr>
{
	/// <summary>
	/// Entries are kept in file order and levels are not checked for uniqueness, so for a repeated
	/// level only the first entry can be found.
	/// </summary>
	private List<CannonBatteryData> cannonBatteryList = new List<CannonBatteryData>();

	private List<MissileBatteryData> missileBatteryList = new List<MissileBatteryData>();

	/// <summary>
	/// Keyed by each warship element's "name" attribute; a repeated name keeps the value from the
	/// last element read.
	/// </summary>
	private Dictionary<string, int> cannonAmount = new Dictionary<string, int>();

	private Dictionary<string, int> missileAmount = new Dictionary<string, int>();

	/// <summary>
	/// All four collections are cleared first so that a reload replaces the tables rather than
	/// appending to them. Every attribute read below must be present and numeric; otherwise the
	/// call throws and stops with the tables only partly filled.
	/// </summary>
	protected override void LoadConfig()
	{
		cannonBatteryList.Clear();
		missileBatteryList.Clear();
		cannonAmount.Clear();
		missileAmount.Clear();
		string configString = ConfigDataHelper.ReadFileContent("labWeaponAttr");
		XDocument xDocument = XDocument.Parse(configString);
		// Section names other than "cannon", "missile" and "warship" fall through the switch and
		// are ignored.
		foreach (XElement section in xDocument.Root.Elements())
		{
			switch (section.Name.ToString())
			{
			case "cannon":
			{
				foreach (XElement cannonNode in section.Elements())
				{
					CannonBatteryData cannonBatteryData = new CannonBatteryData();
					cannonBatteryData.Level = int.Parse(cannonNode.Attribute("lev").Value);
					cannonBatteryData.Model = int.Parse(cannonNode.Attribute("mdl").Value);
					cannonBatteryData.Hp = int.Parse(cannonNode.Attribute("hp").Value);
					// Floats use the invariant culture, so "1.5" parses the same on any device
					// locale; the int.Parse calls use the current culture.
					cannonBatteryData.Damage = float.Parse(cannonNode.Attribute("dmg").Value, CultureInfo.InvariantCulture);
					cannonBatteryData.Range = float.Parse(cannonNode.Attribute("rng").Value, CultureInfo.InvariantCulture);
					cannonBatteryData.Duration = float.Parse(cannonNode.Attribute("dur").Value, CultureInfo.InvariantCulture);
					cannonBatteryData.Frequency = int.Parse(cannonNode.Attribute("frq").Value);
					cannonBatteryData.MinInterval = float.Parse(cannonNode.Attribute("mItv").Value, CultureInfo.InvariantCulture);
					cannonBatteryData.MaxInterval = float.Parse(cannonNode.Attribute("xItv").Value, CultureInfo.InvariantCulture);
					cannonBatteryList.Add(cannonBatteryData);
				}
				break;
			}
			case "missile":
			{
				foreach (XElement missileNode in section.Elements())
				{
					MissileBatteryData missileBatteryData = new MissileBatteryData();
					missileBatteryData.Level = int.Parse(missileNode.Attribute("lev").Value);
					missileBatteryData.Model = int.Parse(missileNode.Attribute("mdl").Value);
					missileBatteryData.Hp = int.Parse(missileNode.Attribute("hp").Value);
					missileBatteryData.Damage = float.Parse(missileNode.Attribute("dmg").Value, CultureInfo.InvariantCulture);
					missileBatteryData.Range = float.Parse(missileNode.Attribute("rng").Value, CultureInfo.InvariantCulture);
					missileBatteryData.TraceAngle = float.Parse(missileNode.Attribute("ta").Value, CultureInfo.InvariantCulture);
					missileBatteryData.MinInterval = float.Parse(missileNode.Attribute("mItv").Value, CultureInfo.InvariantCulture);
					missileBatteryData.MaxInterval = float.Parse(missileNode.Attribute("xItv").Value, CultureInfo.InvariantCulture);
					missileBatteryList.Add(missileBatteryData);
				}
				break;
			}
			case "warship":
				foreach (XElement warshipNode in section.Elements())
				{
					string key = warshipNode.Attribute("name").Value;
					cannonAmount[key] = int.Parse(warshipNode.Attribute("cannon").Value);
					missileAmount[key] = int.Parse(warshipNode.Attribute("missile").Value);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Linear scan that returns the first entry whose Level equals the argument, or the type's
	/// default when no level matches.
	/// </summary>
	public CannonBatteryData GetCannonBattery(int level)
	{
		return cannonBatteryList.Where((CannonBatteryData item) => item.Level == level).FirstOrDefault();
	}

	public MissileBatteryData GetMissileBattery(int level)
	{
		return missileBatteryList.Where((MissileBatteryData item) => item.Level == level).FirstOrDefault();
	}

	/// <summary>
	/// Returns 0 when the warship code has no "warship" entry, so an unknown ship gets no cannons
	/// rather than an error.
	/// </summary>
	public int GetCannonAmount(string warshipCode)
	{
		int value = 0;
		if (!cannonAmount.TryGetValue(warshipCode, out value))
		{
			value = 0;
		}
		return value;
	}

	public int GetMissileAmount(string warshipCode)
	{
		int value = 0;
		if (!missileAmount.TryGetValue(warshipCode, out value))
		{
			value = 0;
		}
		return value;
	}
}
