/*
 * Keeps one player's garden record (plants, seeds, rubies, unlocked backgrounds and a practice
 * history) in an XML file handled by TYXml and named by the PlayerPrefs key "user_cur". Awake
 * settles that name, defaulting to "player1", and creates an empty garden_set file when none
 * exists; every other method reads the name from PlayerPrefs again on each call. Most writers load
 * the whole garden_set, change a few fields, set isPushed to 0 and save the whole object back,
 * while a few read or update single nodes by name. gardenPlant and gardenPractice are cleared and
 * refilled inside the writes that use them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Draretec;
using Draretec.GameData;


/// <summary>
/// 
/// 这是专门对XML进行数据读取，写入的类
/// 
/// </summary>
public class XMLManager : MonoBehaviour
{
    /// <summary>
    /// Working copies filled from the loaded file during a write; contents left from an earlier
    /// call are discarded first.
    /// </summary>
    private List<garden_plant> gardenPlant = new List<garden_plant>();//植物的列表
    private List<garden_practice> gardenPractice = new List<garden_practice>();//练习的列表

    void Awake()
    {
        // An empty "user_cur" falls back to "player1", and the chosen name is written back to
        // PlayerPrefs, so the later reads and writes use the same file.
        string path = PlayerPrefs.GetString("user_cur") == string.Empty ? "player1" : PlayerPrefs.GetString("user_cur");
        // A missing file is created from a fresh garden_set before the name is saved, so later
        // loads find a file.
        if (!TYXml.XmlExist(path))
        {
            Debug.Log("___XML not Exist!          user_current = " + path);
            TYXml.ObjectToXml(path, new garden_set());//覆盖或新建
        }
        PlayerPrefs.SetString("user_cur", path);

        // When the practice_isPush path is not found, AddNode is called; otherwise the structure
        // is only logged as present.
        if (!IsExist())
        {
            Debug.Log("Is Not Exist");
            AddNode();
        }
        else
        {
            Debug.Log("XML garden_set stuct is exist!");
        }
    }

    /// <summary>
    /// Appends a new plant: id becomes plant_num, breed becomes plant_id, the add date is today and
    /// plant_ruby_cur starts at 0. plant_count is replaced by plantCount, not incremented. An id
    /// already in the list is not checked, so a repeated id adds a second entry that the id-based
    /// updaters then change together. A failed load writes nothing; a null plant_list starts a new
    /// list.
    /// </summary>
    public void WriteIntoXML(int id, string name, int ep, int status, int level, int breed, int demandEP, int plantCount)
    {
        gardenPlant.Clear();
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));

        if (ga != null)
        {
            if (ga.plant_list != null)
            {
                gardenPlant = ga.plant_list.ToList<garden_plant>();//获取当前的植物状态列表
            }

            garden_plant plant = new garden_plant();
            plant.plant_id = breed;
            plant.plant_name = name;
            plant.plant_level = level;
            plant.plant_ep = ep;
            plant.plant_ep_need = demandEP;
            plant.plant_thirsty = status;
            plant.plant_num = id;
            plant.plant_adddate = DateTime.Now.Date;
            plant.plant_ruby_cur = 0;
            ga.isPushed = 0;

            ga.plant_count = plantCount;

            gardenPlant.Add(plant);

            ga.plant_list = new garden_plant[gardenPlant.Count];
            ga.plant_list = gardenPlant.ToArray();
            TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
        }
    }

    /// <summary>
    /// Sets one counter by style: 0 for seeds, 2 for rubies, 4 for the flower count. Style 1, 3 or
    /// any other value changes no counter but still clears isPushed and saves.
    /// </summary>
    public void WriteIntoXML(int count, int style)//种子，宝石，花的数量
    {
        
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));

        if (ga != null)
        {
            switch (style)
            {
                case 0://种子
                    ga.plant_seed = count;
                    break;
                case 1://米粒
                    break;
                case 2://宝石
                    ga.plant_ruby = count;
                    break;
                case 3://水滴
                    break;
                case 4://花的数量
                    ga.plant_count = count;
                    break;
            }
            ga.isPushed = 0;
            TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
        }
    }

    /// <summary>
    /// Updates every plant whose plant_num equals id; seed is stored even when no plant matches.
    /// </summary>
    public void WriteIntoXML(int seed, int id, int ep, int status, int level, int demandEP)//种子，level，ep，status
    {
        

        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));

        if (ga != null)
        {
            for (int i = 0; ga.plant_list != null && i < ga.plant_list.Length; i++)
            {
                if (ga.plant_list[i].plant_num == id)
                {
                    ga.plant_list[i].plant_ep = ep;
                    ga.plant_list[i].plant_thirsty = status;
                    ga.plant_list[i].plant_level = level;
                    ga.plant_list[i].plant_ep_need = demandEP;
                }
            }
            ga.plant_seed = seed;
            ga.isPushed = 0;
            TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
        }
    }

    /// <summary>
    /// Sets plant_ruby_cur on every plant matching id, with the same load, flag and save steps as
    /// the other updaters.
    /// </summary>
    public void WriteIntoXML(int rubyCur,int id, string name)//ruby_cur
    {

        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));

        if (ga != null)
        {
            for (int i = 0; ga.plant_list != null && i < ga.plant_list.Length; i++)
            {
                if (ga.plant_list[i].plant_num == id)
                {
                    ga.plant_list[i].plant_ruby_cur = rubyCur;
                }
            }
            ga.isPushed = 0;
            TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
        }
    }

    /// <summary>
    /// Updates the update_date node directly, without loading the object and without clearing
    /// isPushed; GetYesterday reads it back.
    /// </summary>
    public void WriteIntoXML(string date)//写入日期
    {
        TYXml.XmlUpdateNode(PlayerPrefs.GetString("user_cur"), "update_date", date);
    }

   
    /// <summary>
    /// Only a type of exactly "BackGround" appends: "0@2" with background 3 becomes "0@2@3", the
    /// form that GetUnLockBackGround and GetBackGroundCount split on '@'. Any other type still
    /// saves with isPushed cleared.
    /// </summary>
    public void WriteIntoXML(int background,string type)//写入当前解锁的最后一个背景
    {
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
        if (ga == null)
        {
            return;
        }

        string temp = ga.plant_bgunlock;
        if (type == "BackGround")
        {
            temp = temp + "@" + background;
            temp.Remove(temp.Length - 1);
            ga.plant_bgunlock = temp;
        }
        ga.isPushed = 0;
        TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);

    }

    /// <summary>
    /// Records practice time in a history of at most seven days. The last entry's yyyy-MM-dd date
    /// is compared with day. On a match the times are added to that entry; otherwise a new entry
    /// dated today is appended, after dropping the oldest when more than six remain. Reaching the
    /// user_TaskMedTime goal marks an entry finished and raises dabiao only once, because the check
    /// requires practice_finished to still be 0.
    /// </summary>
    public void WriteIntoXML(string day, int totalTime,int medtotalTime,int deepMedTime)//一次成绩的右下角文字表格
    {
        gardenPractice.Clear();
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));

        if (ga == null)
        {
            return;
        }
        if (ga.practice_list != null)
        {
            gardenPractice = ga.practice_list.ToList<garden_practice>();//获取当前日期的列表
        }
        if (ga.practice_list != null)
        {
            Debug.Log("如果有7日成绩，移除最后一项，将训练num重新赋值        gardenPractice.Count == " + gardenPractice.Count);
            // A history longer than seven is cut to its first seven entries, and practice_num is
            // renumbered from 0 to match positions.
            if (gardenPractice.Count > 7)
            {
                gardenPractice.RemoveRange(7, gardenPractice.Count - 7);
                for (int c = 0; c < gardenPractice.Count; c++)
                {
                    gardenPractice[c].practice_num = c;
                }
            }
            if (gardenPractice[gardenPractice.Count - 1].practice_date.ToString("yyyy-MM-dd") == day)
            {
                gardenPractice[gardenPractice.Count - 1].practice_total += totalTime;
                gardenPractice[gardenPractice.Count - 1].practice_med += medtotalTime;
                gardenPractice[gardenPractice.Count - 1].practice_med_deep += deepMedTime;
                // A same-day entry gets its goal refreshed from PlayerPrefs, while a new entry
                // takes it from GetTask, which reads the same key.
                gardenPractice[gardenPractice.Count - 1].practice_goal = PlayerPrefs.GetInt("user_TaskMedTime");

                // Example: the last entry has practice_med 10 and a goal of 15. Adding 6 makes 16,
                // so the entry is marked finished and dabiao rises; a later call on the same day
                // finds it already finished and leaves dabiao alone.
                if (gardenPractice[gardenPractice.Count - 1].practice_med >= PlayerPrefs.GetInt("user_TaskMedTime") && gardenPractice[gardenPractice.Count - 1].practice_finished == 0)
                {//如果完成任务且是否有薄弱任务
                    gardenPractice[gardenPractice.Count - 1].practice_finished = 1;
                    ga.dabiao++;
                }
                ga.isPushed = 0;
                ga.practice_list = gardenPractice.ToArray();
                if (ga.practice_list.Length > 0)
                {
                    // The last entry's practice_isPush is set to "0" so it counts as unsent;
                    // SetQQPush later sets it to "1".
                    ga.practice_list[ga.practice_list.Length - 1].practice_isPush = "0";
                }
                TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
                // Returning here keeps the same-day update from also appending a new entry.
                return;
            }
            // Example: with seven entries and a new day, the first entry is removed and the
            // remaining six are renumbered 0 to 5. The new entry then gets practice_num 6, keeping
            // the history at seven.
            if (gardenPractice.Count > 6)
            {
                gardenPractice.Remove(gardenPractice[0]);
                for (int c = 0; c < gardenPractice.Count; c++)
                {
                    gardenPractice[c].practice_num = c;
                }
            }
        }
        garden_practice practice = new garden_practice();
        practice.practice_num = gardenPractice.Count;
        practice.practice_total = totalTime;
        practice.practice_med = medtotalTime;
        practice.practice_med_deep = deepMedTime;
        practice.practice_goal = GetTask();
        if (practice.practice_med >= PlayerPrefs.GetInt("user_TaskMedTime")&&practice.practice_finished==0)
        {//如果完成任务且是否有薄弱任务
            practice.practice_finished = 1;
            ga.dabiao++;
        }
        // The stored date is today's, not day; the next call compares its day argument against
        // this date.
        practice.practice_date = DateTime.Now.Date;

        gardenPractice.Add(practice);

        ga.practice_list = gardenPractice.ToArray();
        ga.isPushed = 0;
        if (ga.practice_list.Length > 0)
        {
            ga.practice_list[ga.practice_list.Length - 1].practice_isPush = "0";
        }
        TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
        
    }

    /// <summary>
    /// Marks the practice at index as pushed without touching isPushed; index must lie within
    /// practice_list.
    /// </summary>
    public void SetQQPush(int index)
    {
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
        if (ga == null)
        {
            return;
        }

        ga.practice_list[index].practice_isPush = "1";
        TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);

    }

    public void DeleteXML(int id)//删除
    {
        // Removes the plant_list node whose plant_num (child 1) matches id, read as a string.
        TYXml.XmlDeleteNode(PlayerPrefs.GetString("user_cur"), "plant_list", "garden_plant", 1, id.ToString());
    }
    
    public void AddNode()
    {
      
    }
    /// <summary>
    /// Checks for the practice_isPush path under practice_list in the current user's file.
    /// </summary>
    private bool IsExist()
    {
        return TYXml.NodeIsExist(PlayerPrefs.GetString("user_cur"), "/practice_list", "/practice_isPush");
    }

    /// <summary>
    /// Returns null when the file or the plant list is missing, so callers must handle null as well
    /// as an empty list.
    /// </summary>
    public List<garden_plant> GetDate()
    {
        if (TYXml.XmlExist(PlayerPrefs.GetString("user_cur")))
        {
            garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
            if (ga != null && ga.plant_list != null)
            {
                return ga.plant_list.ToList<garden_plant>();//获取当前日期的列表
            }
        }
        return null;
    }
    /// <summary>
    /// Works like GetDate for the practice history, but loads without first checking that the file
    /// exists.
    /// </summary>
    public List<garden_practice> GetDate1()
    {
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
        if (ga != null && ga.practice_list != null)
        {
            return ga.practice_list.ToList<garden_practice>();//获取当前日期的列表
        }
        return null;
    }

    //主界面的拥有的花朵和种子
    public int[] GetFM()//花朵，种子，土地（当前土地个数），宝石
    {
        // Slots: 0 flower count, 1 seeds, 2 always 0, 3 rubies; slot 4 is never set and stays 0.
        int[] playerfm = new int[5];
        // Repeats Awake's default-name and create-if-missing steps before loading.
        string path = PlayerPrefs.GetString("user_cur") == string.Empty ? "player1" : PlayerPrefs.GetString("user_cur");
        if (!TYXml.XmlExist(path))
        {
            TYXml.ObjectToXml(path, new garden_set());//覆盖或新建
        }
        PlayerPrefs.SetString("user_cur", path);
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));
        if (ga != null)
        {

            playerfm[0] = ga.plant_count;
            playerfm[1] = ga.plant_seed;
            playerfm[2] = 0;
            playerfm[3] = ga.plant_ruby;
        }
        else
        {
            // A file that fails to load is deleted and replaced by an empty garden_set, and every
            // slot returns 0.
            TYXml.DeleteXml(PlayerPrefs.GetString("user_cur"));
            TYXml.ObjectToXml(path, new garden_set());//覆盖或新建

            PlayerPrefs.SetString("user_cur", path);
        }
        return playerfm;
    }

    public bool[] GetUnLockFlower()
    {
        // Seven flags with the first six true; index 6 keeps its default false.
        bool[] unlock = new bool[7];
        for (int i = 0; i < 6; i++)
        {
            unlock[i] = true;
        }
        return unlock;
    }

    public bool[] GetUnLockBackGround()
    {
        bool[] unlock = new bool[6];
        // Splits plant_bgunlock on '@' and marks index i when a token equals i's digits, so
        // "0@2@3" unlocks 0, 2 and 3. Only indices 0 to 5 are checked, and an empty string yields
        // a single empty token that unlocks none.
        string unlockedBack = TYXml.XmlGetNode(PlayerPrefs.GetString("user_cur"), "plant_bgunlock", null);
        string[] backSpirit = unlockedBack.Split('@');
        for (int i = 0; i < 6; i++)
        {
            if (backSpirit.Contains(i.ToString()))
            {
                unlock[i] = true;
            }
            else
            {
                unlock[i] = false;
            }
        }
        return unlock;
    }

    public int GetBackGroundCount()
    {
        string unlockedBack = TYXml.XmlGetNode(PlayerPrefs.GetString("user_cur"), "plant_bgunlock", null);
        // Counts tokens, not unlocked backgrounds: "0@2@3" gives 3, and an empty string still
        // gives 1.
        string[] backSpirit = unlockedBack.Split('@');
        return backSpirit.Length;
    }

    public string GetUName()
    {
        return TYXml.XmlGetNode(PlayerPrefs.GetString("user_cur"), "user_name", null);
    }

    public string GetYesterday()
    {
        return TYXml.XmlGetNode(PlayerPrefs.GetString("user_cur"), "update_date", null);
    }

    /// <summary>
    /// Counts finished practice entries and returns that count. If a dabiao node exists and its
    /// stored value differs, ga.dabiao is corrected to the count and saved; without the node, the
    /// count is returned unsaved. A file that fails to load returns 0.
    /// </summary>
    public int GetDaBiao()
    {
        List<garden_practice> practices = new List<garden_practice>();
        practices.Clear();
        garden_set ga = TYXml.XmlToObject(PlayerPrefs.GetString("user_cur"));

        if (ga == null)
        {
            return 0;
        }
        if (ga.practice_list != null)
        {
            practices = ga.practice_list.ToList<garden_practice>();//获取当前日期的列表
        }
        int count = 0;
        for (int i = 0; i < practices.Count; i++)
        {
            if (practices[i].practice_finished == 1)
            {
                count++;
            }
        }
        if (TYXml.NodeIsExist(PlayerPrefs.GetString("user_cur"), "dabiao", null))
        {
            Debug.Log("dabiao Is Exist");
            int dabiao = int.Parse(TYXml.XmlGetNode(PlayerPrefs.GetString("user_cur"), "dabiao", null));
            if (count != dabiao)
            {
                ga.dabiao = count;
                TYXml.ObjectToXml(PlayerPrefs.GetString("user_cur"), ga);
            }
            return count;
        }
        else
        {
            if (count > 0)
            {
                return count;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns 0 when user_TaskMedTime was never set, since PlayerPrefs.GetInt defaults to 0.
    /// </summary>
    public int GetTask()
    {
        return PlayerPrefs.GetInt("user_TaskMedTime");
    }
}
