/*
 * Rebuilds local notifications from the saved plants. It cancels every scheduled one and adds a
 * "day7" reminder for seven days ahead at 20:00. For each plant it then adds "thirsty" and "dead"
 * reminders at 20:00 on the day its thirst is projected to reach 60 and 120. The instance is
 * created with new and finds XMLManager on "ThinkGear" itself.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.iOS;
using Draretec.GameData;

public class NotifyManager
{

    public NotifyManager()
    {
    }

    public void SendNotification()
    {

        CancelAll();
        XMLManager xmlmanager = GameObject.Find("ThinkGear").GetComponent<XMLManager>();
        List<garden_plant> listDate = xmlmanager.GetDate();
        if (listDate == null)
        {
            return;
        }
        if (listDate.Count == 0)
        {
            return;
        }
        int thirsty;
        string msgThirsty = Localization.Get("thirsty");
        string msgDead = Localization.Get("dead");
        // Today at 20:00, even when that time has passed. Every reminder is offset from it in
        // whole days.
        DateTime evening = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20, 0, 0);
        NotifyDateInfo(Localization.Get("day7"), evening.AddDays(7), "unlogin");

        List<int> haveThirsty = new List<int>();
        List<int> haveDead = new List<int>();
        for (int i = 0; i < listDate.Count; i++)
        {
            thirsty = listDate[i].plant_thirsty;
            int id = listDate[i].plant_id;
            // Column 1 of PlayerHelp.plantsPropertys gives the days a plant takes to go from 0 to
            // 120 thirst.
            int daysToDie = PlayerHelp.plantsPropertys[id, 1];
            // Thirst gained per day: with daysToDie 5, thirstPerDay is 24. At thirst 12, the
            // thirsty reminder comes at ceil(48/24)=2 days and the death reminder at
            // ceil(108/24)=5 days.
            double thirstPerDay = 120.0 / daysToDie;
            int add;
            // At exactly 60, the thirsty offset is 0, so it fires today at 20:00. Plants above 60
            // get only the death reminder.
            if (thirsty <= 60)
            {
                add = (int)Math.Ceiling((60.0 - thirsty) / thirstPerDay);
                // Offsets already used are kept in haveThirsty and haveDead. Two plants due in 2
                // days share one reminder.
                if (!haveThirsty.Contains(add))
                {
                    NotifyDateInfo(msgThirsty, evening.AddDays(add), "thirsty");
                }
                haveThirsty.Add(add);
                add = (int)Math.Ceiling((120.0 - thirsty) / thirstPerDay);
                if (!haveDead.Contains(add))
                {
                    NotifyDateInfo(msgDead, evening.AddDays(add), "dead");
                }
                haveDead.Add(add);
            }
            else
            {
                add = (int)Math.Ceiling((120.0 - thirsty) / thirstPerDay);
                if (!haveDead.Contains(add))
                {
                    NotifyDateInfo(msgDead, evening.AddDays(add), "dead");
                }
                haveDead.Add(add);
            }

        }
    }
    /// <summary>
    /// 现在
    /// </summary>
    public void NotifyNow(string body)
    {
        NotifyDate(body, DateTime.Now);
    }
    public void NotifyDate(string body, DateTime date)
    {
        LocalNotification n = new LocalNotification();
        n.alertBody = body;
        n.fireDate = date;
        NotificationServices.ScheduleLocalNotification(n);
    }
    /// <summary>
    /// Stores the key in userInfo so CancelInfo can find the notification later.
    /// </summary>
    public void NotifyDateInfo(string body, DateTime date, string key)
    {
        LocalNotification n = new LocalNotification();
        n.alertBody = body;
        n.fireDate = date;
        Hashtable info = new Hashtable();
        info["key"] = key;
        n.userInfo = info;
        NotificationServices.ScheduleLocalNotification(n);
    }
    /// <summary>
    /// Cancels each scheduled notification whose userInfo "key" equals the given key. Notifications
    /// without userInfo are skipped.
    /// </summary>
    public void CancelInfo(string key)
    {
        foreach (LocalNotification n in NotificationServices.scheduledLocalNotifications)
        {
            if (n.userInfo != null && key.Equals(n.userInfo["key"]))
            {
                NotificationServices.CancelLocalNotification(n);
            }
        }
    }
    public void CancelAll()
    {
        NotificationServices.CancelAllLocalNotifications();
    }

}
