/*
 * Holds saved game state as public fields laid out for XmlSerializer: settings, money, ability and
 * event scores, medal counts, per-event best medals, level and badges.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Xml;

/// <summary>
/// XmlSerializer needs a public parameterless constructor, which comes from the implicit default
/// one; adding a constructor with parameters needs an explicit parameterless one too.
/// </summary>
[Serializable]
public class GameData{

	[XmlElement("Language")]
	public string Language;
	
	[XmlElement("eventName")]
	public string eventName;
	
	[XmlElement("Medal")]
	public string Medal;
	
	/// <summary>
	/// Written under the element name eventIsShow rather than the field name ShowEvent, so renaming
	/// either one changes which saved element is read.
	/// </summary>
	[XmlElement("eventIsShow")]
	public bool ShowEvent;
	
	[XmlElement("money")]
	public int    Money;
	
	/// <summary>
	/// Fields without an XmlElement attribute are written under their own field names, so renaming
	/// them changes the element names in saved XML.
	/// </summary>
	public string version;
	
	public string UserName;

	public string boughtPlayerName;
	
	public float shunjianjizhongAbility;
	public float chongdongkongzhiAbility;
	public float danaoqiangzhuangAbility;
	public float kangganraoduAbility;
	public float zhuanzhuwendingAbility;
	public float paichujinzhangAbility;
	public float jingsirudingAbility;

	public float runningScore;
	public float divingScore;
	public float archeryScore;
	public float liftingScore;

	/// <summary>
	/// These limit and record values are kept as strings, not numbers.
	/// </summary>
	public string limitIndex;
	public string limitEvent;
	public string limitScore;
	
	public string limitRecordEvent;
	public string limitRecordCount;
		
	public int goldLower;
	public int silverLower;
	public int bronzeLower;

	public int goldMedium;
	public int silverMedium;
	public int bronzeMedium;

	public int goldSenior;
	public int silverSenior;
	public int bronzeSenior;

	public int goldTotal;
	public int silverTotal;
	public int bronzeTotal;

	public string goldEvent;
	public string threeEvent;

	public int    runningHighestGold;
	public int    runningHighestSilver;
	public int    runningHighestBronze;

	public int    divingHighestGold;
	public int    divingHighestSilver;
	public int    divingHighestBronze;

	public int    archeryHighestGold;
	public int    archeryHighestSilver;
	public int    archeryHighestBronze;

	public int    liftingHighestGold;
	public int    liftingHighestSilver;
	public int    liftingHighestBronze;

	public string threeEventGold;
	public string threeEventSilver;
	public string threeEventBronze;
	public int    level;
	public string levelName;
	public int existBrainLink;
	public int experience;

	public string badgeTotal;
	public string badgeCount;
}
