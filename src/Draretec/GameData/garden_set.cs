/*
 * Defines the XML-serializable records for a player's garden. A garden_set holds account fields,
 * plant and currency counters, an array of garden_plant entries and an array of garden_practice
 * entries, and each field maps to an element of the same name. Fields that need a non-default
 * start get initializers, so a newly constructed set already has today's date and the game
 * identifiers from GameKey.
 */
using System;
using System.Xml.Serialization;
namespace Draretec.GameData {
	[Serializable()]
	public class garden_set {
		[XmlElement("user_name")]
		public string user_name = string.Empty;
		[XmlElement(	"game_id")]
		public string game_id = GameKey.game_id;
		[XmlElement("game_name")]
		public string game_name = GameKey.app;
		[XmlElement("isPushed")]
		public int isPushed;
		[XmlElement("user_id")]
		public int user_id;
		[XmlElement("plant_count")]
		public int plant_count;
		[XmlElement("plant_seed")]
		public int plant_seed;
		[XmlElement("plant_ruby")]
		public int plant_ruby;
		[XmlElement("plant_bgunlock")]
		public string plant_bgunlock = "0";

		/// <summary>
		/// XmlElement on an array makes XmlSerializer write each plant as its own repeated
		/// plant_list element, with no wrapping list element; practice_list works the same way.
		/// </summary>
		[XmlElement("plant_list")]
		public garden_plant[] plant_list;
		[XmlElement("practice_list")]
		public garden_practice[] practice_list;

		[XmlElement("login_date")]
		public DateTime login_date = DateTime.Now.Date;
		[XmlElement("update_date")]
		public DateTime update_date = DateTime.Now.Date;
		[XmlElement("dabiao")]
		public int dabiao;
	}
	[Serializable()]
	public class garden_practice {
		[XmlElement("practice_date")]
		public DateTime practice_date = DateTime.Now.Date;
		[XmlElement("practice_isPush")]
		public string practice_isPush = "0";
		[XmlElement("practice_finished")]
		public int practice_finished;
		[XmlElement("practice_num")]
		public int practice_num;
		[XmlElement("practice_goal")]
		public int practice_goal;
		[XmlElement("practice_total")]
		public int practice_total;
		[XmlElement("practice_med")]
		public int practice_med;
		[XmlElement("practice_med_deep")]
		public int practice_med_deep;
	}
	[Serializable()]
	public class garden_plant {	
		[XmlElement("plant_name")]
		public string plant_name = string.Empty;
		[XmlElement("plant_num")]
		public int plant_num;
		[XmlElement("plant_id")]
		public int plant_id;
		[XmlElement("plant_ep")]
		public int plant_ep;
		[XmlElement("plant_adddate")]
		public DateTime plant_adddate = DateTime.Now.Date;
		[XmlElement("plant_level")]
		public int plant_level;
		[XmlElement("plant_ep_need")]
		public int plant_ep_need;
		[XmlElement("plant_thirsty")]
		public int plant_thirsty;
		[XmlElement("plant_ruby_cur")]
		public int plant_ruby_cur;
	}
}
