/*
 * XMLCreator script 一个实现类存储以XML静态保存数据库文件(最外面大框架)
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Holds only the nested PlayerData class; the outer class has no members of its own.
/// </summary>
public class XMLCreator {
	
	

	/// <summary>
	/// Singleton that keeps one PlayerDataXML in memory and writes, reads or deletes it as
	/// &lt;name&gt;.xml under UserFile, inside Application.persistentDataPath on a device and
	/// Application.dataPath in the editor, so a name of Tom gives .../UserFile/Tom.xml.
	/// </summary>
	public class PlayerData
	{
		[XmlRoot("PlayerData", IsNullable = true)]
		public class PlayerDataXML
		{
			//我现在的昵称
			[XmlElement("UName")]   [SerializeField] public string uName =string.Empty ;
			
			//植物最大上限  (废弃)
			[XmlElement("MaxFlowerCount")]  [SerializeField] public int maxFlowerCount = 50100 ;
			
			//是否解锁
			[XmlElement("UnlockPGY")]  [SerializeField] public bool unlockPGY = true ;
			
			//是否解锁
			[XmlElement("UnlockYL")]  [SerializeField] public bool unlockYL = true ;
			//是否解锁
			[XmlElement("UnlockHH")]  [SerializeField] public bool unlockHH = true ;
			[XmlElement("UnlockJQY")]  [SerializeField] public bool unlockJQY = true ;
			[XmlElement("UnlockYT")]  [SerializeField] public bool unlockYT = true ;
			[XmlElement("UnlockYXM")]  [SerializeField] public bool unlockYXM = true ;
			[XmlElement("UnlockZZ")]  [SerializeField] public bool unlockZZ = true ;
			[XmlElement("UnlockBackGround1")]  [SerializeField] public bool unlockBackGround1 = true ;
			
			/// <summary>
			/// Backgrounds 2 to 6 start locked; when a loaded file lacks one of these elements,
			/// XmlSerializer leaves the initializer's value in place.
			/// </summary>
			[XmlElement("UnlockBackGround2")]  [SerializeField] public bool unlockBackGround2 = false ;
			[XmlElement("UnlockBackGround3")]  [SerializeField] public bool unlockBackGround3 = false ;
			[XmlElement("UnlockBackGround4")]  [SerializeField] public bool unlockBackGround4 = false ;
			[XmlElement("UnlockBackGround5")]  [SerializeField] public bool unlockBackGround5 = false ;
			[XmlElement("UnlockBackGround6")]  [SerializeField] public bool unlockBackGround6 = false ;
			//任务进度
			[XmlElement("Task")]  [SerializeField] public int task ;
			//种子
			[XmlElement("MedSeed")]  [SerializeField] public int medSeed ;
			//生命花数量
			[XmlElement("FlowerCount")]  [SerializeField] public int flowerCount ;
			//心晶数量
			[XmlElement("MindCrystallization")]  [SerializeField] public int mindCrystallization ;
			//静心花流保存
			[XmlElement("date")]
			public DATE[] date;
			
			//冥想记录保存
			[XmlElement("date1")]
			public DATE1[] date1;

			// 最后一次登录时间
			[XmlElement("Yesterday")] [SerializeField] public string yesterday = string.Empty;

		}
		
		private static PlayerData instance;
		
		/// <summary>
		/// Shared by every method below: SetData or LoadPlayer fills it, CreatePlayer and
		/// SavePlayer write it out, and DeletePlayer leaves it in memory.
		/// </summary>
		private PlayerDataXML xmlData;
		private const string playerDataPath ="/UserFile/" ;
		
		private FileInfo playerFile;
		/// <summary>
		/// Separate from PlayerDataXML.flowerCount; it is not part of xmlData, so these methods
		/// never write it to the file.
		/// </summary>
		public int flowerCount;
		
		/// <summary>
		/// Creates the instance on the first call; later calls return the same object, so data set
		/// through one reference is seen by all callers.
		/// </summary>
		public static PlayerData sharePlayerData()
		{
			if(instance == null)
				instance = new PlayerData();
			return instance;
		}
		
		/**
		 * Player Data Setting Functions 
		 */
		public PlayerDataXML GetData()
		{
			// Returns null, with a log line, until SetData or a successful LoadPlayer has supplied
			// data.
			if(xmlData != null)
				return xmlData;
			
			Debug.Log("ERROR : Player XML File Data is NULL.");
			return null;
		}
		
		public void SetData(PlayerDataXML d)
		{
			this.xmlData = d;
		}
		
		
		
		/**
		 * Player Management Function  : Create, Load, Save , Delete
		 */
		public PlayerData CreatePlayer(string name)
		{
			
			if(!Application.isEditor)
				playerFile = new FileInfo(Application.persistentDataPath + playerDataPath + name + ".xml");
			else
				playerFile = new FileInfo(Application.dataPath + playerDataPath + name  + ".xml");
			
			Debug.Log(playerFile);
			
			
			
			// An existing file is never overwritten here: creation then logs and returns null, and
			// SavePlayer is the way to update it.
			if(!playerFile.Exists)
			{
				
				DirectoryInfo dir = null;
				if(!Application.isEditor)
					dir = new DirectoryInfo(Application.persistentDataPath + playerDataPath);
				else
					dir = new DirectoryInfo(Application.dataPath + playerDataPath);
				// The folder is created before the null check, so it can exist even when no file
				// is written.
				if(!dir.Exists)
					dir.Create();
				
				if(xmlData == null)
				{
					Debug.Log("error when create xml files,because the xmlData is NULL");
					return null;
				}
				
				XmlSerializer serializer = new XmlSerializer(typeof(PlayerDataXML));
				// StreamWriter on a path creates the file, but the folder must already exist,
				// which the step above ensures.
				TextWriter writer = new StreamWriter(playerFile.FullName);
				serializer.Serialize(writer,xmlData);
				writer.Close();
				return this;
			}
			else
			{
				Debug.Log("the player " + name + " , that you want to create is always exist! do you forget to delete this ? ");
				return null;
			}
		}
		
		
		/// <summary>
		/// Returns false and leaves xmlData as it was when the file is missing.
		/// </summary>
		public bool LoadPlayer(string name)
		{
			
			if(!Application.isEditor)
				playerFile = new FileInfo(Application.persistentDataPath + playerDataPath + name + ".xml");
			else
				playerFile = new FileInfo(Application.dataPath + playerDataPath  + name+ ".xml");
			
			if(playerFile.Exists)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(PlayerDataXML));
				using FileStream fs =  new FileStream(playerFile.FullName, FileMode.Open, FileAccess.Read);
				
				// A malformed file throws here (the stream is still closed); earlier xmlData is
				// replaced only when reading succeeds.
				xmlData = serializer.Deserialize(fs) as PlayerDataXML;
				fs.Close();
				
				
				return true;
			}
			else
			{
				Debug.Log("Load Player " + name + " 's XML File is not exist !! ");
				return false;
			}
		}
		
		
		public void SavePlayer(string playerName)
		{
			// Needs data from SetData or LoadPlayer first.
			if(xmlData == null)
			{
				Debug.Log("Player xmlData is Null, do you forget Load this Player first !? ");
				return;
			}
			
			if(!Application.isEditor)
				playerFile = new FileInfo(Application.persistentDataPath + playerDataPath  +playerName +".xml");
			else
				playerFile = new FileInfo(Application.dataPath + playerDataPath  +playerName + ".xml");
			
			// Only updates a file CreatePlayer made earlier; after DeletePlayer, saving logs an
			// error until CreatePlayer writes the file again.
			if(playerFile.Exists)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(PlayerDataXML));
				// Writing through StreamWriter replaces the whole previous file content.
				TextWriter writer = new StreamWriter(playerFile.FullName);
				serializer.Serialize(writer,xmlData);
				writer.Close();
			}
			else
			{
				Debug.Log("Save Player ERROR : " + playerName + " XML file does not exists!!!");
			}
		}

		public bool DeletePlayer(string name)
		{
			
			if(!Application.isEditor)
				playerFile = new FileInfo(Application.persistentDataPath + playerDataPath  +name +".xml");
			else
				playerFile = new FileInfo(Application.dataPath + playerDataPath + name + ".xml");
			
			if(playerFile.Exists)
			{
				// Removes only the file; the in-memory data stays available to GetData and
				// CreatePlayer.
				playerFile.Delete();
				return true;
			}
			else
			{
				Debug.Log("Player = " + name  + " ,You want to delete?? noway,this 's name is not exist!  ");
				return false;
			}
		}
	}
}
