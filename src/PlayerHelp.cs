/*
 * Static plant table indexed by plant_id. Column 1 feeds NotifyManager's days-to-death, and names
 * match the id order.
 */
using UnityEngine;

public class PlayerHelp
{

    public static int[,] plantsPropertys = new int[,]{
        {0, 5, 2},{0,4, 3},{50,8, 4}, {100,5, 5}, {180, 8, 6}, {300, 5, 10},{600, 8, 15}
    };
    public static string[] plantsName = new string[] { "pgy", "yulu", "hehua", "jqy", "zhuzi", "yangtao", "yxm" };

}
