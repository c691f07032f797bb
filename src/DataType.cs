// The game's DataType records for server answers (brain statistics, rankings, badges). Value types:
// the screens fill one reused copy and add it to their lists.
namespace DataType
{
	/// <summary>
	/// Seven ability scores with the same names as those in BrainData_ranked, plus month, week and
	/// day. As a struct, a default copy reads 0 for every field.
	/// </summary>
	public struct BrainData
	{
		public float strength;
		public float consistency;
		public float focus;
		public float calmness;
		public float control;
		public float handling;
		public float meditation;
		public float month;
		public float week;
		public float day;
	}

	/// <summary>
	/// Each of the same seven abilities has a string name and an int value. In a default copy the
	/// names are null and the ints are 0.
	/// </summary>
	public struct BrainData_appData
	{
		public string strength_appName;
		public string consistency_appName;
		public string focus_appName;
		public string calmness_appName;
		public string control_appName;
		public string handling_appName;
		public string meditation_appName;
		public int app_strength;
		public int app_consistency;
		public int app_focus;
		public int app_calmness;
		public int app_control;
		public int app_handling;
		public int app_meditation;
	}

	public struct BrainData_ranked
	{
		public string avatar;
		public string nick_name;
		public float strength;
		public float consistency;
		public float focus;
		public float calmness;
		public float control;
		public float handling;
		public float meditation;
		public float total_exp;
	}

	/// <summary>
	/// Counts and credits are strings, so comparing them as text puts "10" before "9"; numeric
	/// order needs a parse first.
	/// </summary>
	public struct PlantCreditsRanking
	{
		public string NickName;
		public string Avatar;
		public string ID;
		public string User_Id;
		public string Plant_Count;
		public string Plant_Credits;
	}

	public struct DeepRelaxTimeRanking
	{
		public string NickName;
		public string Avatar;
		public string Ranked;
		public string User_Id;
		public string Exercise_Single_Deep;
		public string Nationality;
	}

	/// <summary>
	/// Every text field except App_Name and Badge_Img comes with an En_ counterpart. App_Name has
	/// En_App_Name, and Badge_Img is the only field without one.
	/// </summary>
	public struct BadgeData
	{
		public string App_Name;
		public string Badge_Img;
		public string Badge_Name;
		public string Badge_Description;
		public string AddTime;
		public string En_App_Name;
		public string En_Badge_Name;
		public string En_Badge_Description;
		public string En_AddTime;
	}
}
