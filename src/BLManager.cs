/*
 * Turns a stream of attention and relaxation readings into experience points for several training
 * measures. Each per-sample method puts one reading, or an attention/relaxation pair, into fixed
 * bands. It adds the award to that measure's own running total field and also returns the award to
 * the caller. FocusConstancy, DeepMeditation and MentalStrength keep state between calls (attData,
 * medData, duration) to reward runs of consecutive high readings, and any reading below their
 * threshold ends the run. ClearData resets these runs and totals between sessions, and Start
 * publishes the instance in the static init.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class BLManager : MonoBehaviour {
    /// <summary>
    /// Holds the instance whose Start ran most recently; it stays null until then, so callers must
    /// not use it before this component has started.
    /// </summary>
    public static BLManager init;
    /// <summary>
    /// Running total for the array overload of FocusConstancy only; ClearData leaves it untouched.
    /// </summary>
    private float experience;
    private float zhuanzhuwending;       //专注稳定得 经验值（用于标识每五秒 因数变化）
    private float shunjianjizhong;       //（瞬间集中）集中得经验
    private float chongdongkongzhi;      //（冲动控制）结束之后算总和得经验 
    private float paichujinzhang;        //（排除紧张）结束之后算总和得经验
    private float kangkanraoli;          //（抗干扰力）结束之后算总和得经验
    private float danaoqiangzhuang;      //（大脑强壮）得经验
    private float jingsiruding;          //（静思入定）得经验 （用于标识每五秒 因数变化）
    private GameData BLData;
    /// <summary>
    /// Current run of consecutive attention readings above 60 for the single-reading
    /// FocusConstancy; any reading of 60 or below clears it.
    /// </summary>
    private List<int> attData = new List<int>();    //专注数值列表
    /// <summary>
    /// Current run of consecutive relaxation readings above 60 for DeepMeditation; any reading of
    /// 60 or below clears it.
    /// </summary>
    private List<int> medData = new List<int>();    //放松数值列表
    /// <summary>
    /// Length of the current run of attention readings above 80 used by MentalStrength; any lower
    /// reading resets it to 0.
    /// </summary>
    private int duration;    //大脑强壮
	// Use this for initialization
	void Start () {
        init = this;
	}
	/// <summary>
	/// 清空数据
	/// 名称：ClearData
	/// 描述：清空数据
	/// </summary>
    public void ClearData() {
        // Ends any run in progress and zeroes the per-measure totals; experience is not reset
        // here.
        attData.Clear();
        medData.Clear();
        duration = 0;
        zhuanzhuwending = 0;
        shunjianjizhong = 0;
        chongdongkongzhi = 0;
        paichujinzhang = 0;
        kangkanraoli = 0;
        danaoqiangzhuang = 0;
        jingsiruding = 0;
    }

    /// <summary>
    /// Divides by 5 and rounds up, e.g. 12 gives 3 and 10 gives 2.
    /// </summary>
    public int CeilToInt(float a) {
        return Mathf.CeilToInt(a / 5);
    }

    /// <summary>
    /// Divides by 5 and rounds down, e.g. 12 gives 2; the scoring methods pass it a count already
    /// divided by 5, so a run of 6 yields FloorTolnt(1) = 0.
    /// </summary>
    public int FloorTolnt(float a)
    {
        return Mathf.FloorToInt(a / 5);
    }

    /// <summary>
    /// Returns 2 raised to b, e.g. 3 gives 8.
    /// </summary>
    public float Pow(float b) {
        return Mathf.Pow(2, b);
    }

    /// <summary>
    /// 专注稳定
    /// 名称：FocusConstancy
    /// 参数：int[] attValue :专注值数组
    /// </summary>
    public void FocusConstancy(int[] attValue) {
        // Scans the whole array in one call, keeping the length of the current run of values above
        // 60 in count; a value of 60 or below restarts the run.
        int count = 0;
        for (int i = 0; i < attValue.Length; i++)
        {
            if (attValue[i] > 60)
            {
                count++;
                // When a run first reaches 5, the award depends on the smallest of the last five
                // values (attValue[i] back to attValue[i-4]): 61–69 gives 5, 70s give 10, 80s give
                // 15, 90s give 25, exactly 100 gives 50, and a minimum above 100 adds nothing.
                if (count == 5) {
                    List<int> lists = new List<int>();               
                    for (int j = 0; j < 5; j++)
                    {
                        lists.Add(attValue[i - j]);
                    }
                    lists.Sort();
                    if (lists[0] > 60 && lists[0] < 70)
                    {
                        experience = experience + 5;
                    }
                    else if (lists[0] >= 70 && lists[0] < 80)
                    {
                        experience = experience + 10;
                    }
                    else if (lists[0] >= 80 && lists[0] < 90)
                    {
                        experience = experience + 15;
                    }
                    else if (lists[0] >= 90 && lists[0] < 100)
                    {
                        experience = experience + 25;
                    }
                    else if (lists[0] == 100)
                    {
                        experience = experience + 50;
                    }

                }
                else if(count > 5) {
                    // Each further value in the run adds 2^FloorTolnt(count/5), which is 1 for
                    // counts 6 to 24 (count/5 is 1 to 4, and dividing by 5 again rounds down to 0)
                    // and 2 for counts 25 to 49.
                    experience = experience + Mathf.Pow(2, FloorTolnt(count/5));
                }
            }
            else
            {
                count = 0;
            }
        }
    }
    /// <summary>
    /// 专注稳定
    /// 名称：FocusConstancy
    /// 参数：int attValue :专注值
    /// </summary>
    public float FocusConstancy(int attValue)
    {
        // Single-reading form, called once per sample: readings above 60 extend the run in
        // attData, and any other reading clears the run and returns 0.
        if (attValue > 60)
        {
            attData.Add(attValue);
            if (attData.Count >= 5)
            {
                // The fifth reading of a run is scored by the run's minimum in the same bands as
                // the array overload, e.g. readings 85, 92, 78, 99, 88 have minimum 78 and return
                // 10.
                if (attData.Count == 5)
                {
                    // Sorting a copy leaves attData in arrival order.
                    List<int> lists = new List<int>();
                    for (int j = 0; j < attData.Count; j++)
                    {
                        lists.Add(attData[j]);
                    }
                    lists.Sort();

                    if (lists[0] > 60 && lists[0] < 70)
                    {
                        zhuanzhuwending = zhuanzhuwending + 5;
                        return 5;
                    }
                    else if (lists[0] >= 70 && lists[0] < 80)
                    {
                        zhuanzhuwending = zhuanzhuwending + 10;
                        return 10;
                    }
                    else if (lists[0] >= 80 && lists[0] < 90)
                    {
                        zhuanzhuwending = zhuanzhuwending + 15;
                        return 15;
                    }
                    else if (lists[0] >= 90 && lists[0] < 100)
                    {
                        zhuanzhuwending = zhuanzhuwending + 25;
                        return 25;
                    }
                    else if (lists[0] == 100)
                    {
                        zhuanzhuwending = zhuanzhuwending + 50;
                        return 50;
                    }
                }
                else if (attData.Count > 5)
                {
                    // From the sixth reading on, each reading returns
                    // 2^FloorTolnt(attData.Count/5): 1 up to a run of 24, then 2 from 25 to 49.
                    zhuanzhuwending = zhuanzhuwending + Mathf.Pow(2, FloorTolnt(attData.Count / 5));
                    return Mathf.Pow(2, FloorTolnt(attData.Count / 5));
                }
            }
            else
            {
                // The first four readings of a run only build it up and score nothing.
                return 0f;
            }
        }
        else
        {
            attData.Clear();
            return 0f;
        }
        // Reached only when the fifth reading's minimum is above 100 and no band matched.
        return 0f;
    }
    /*专注稳定结束*/

    /// <summary>
    /// 瞬间集中
    /// 名称：InstantFocus
    /// 参数：int value :专注值
    /// </summary>
    public float InstantFocus(int value) {
        // Scores each attention reading alone, with no run state: 60–69 gives 2, 70s give 5, 80s
        // give 10, 90s give 30, exactly 100 gives 160, and anything else gives 0. Unlike
        // FocusConstancy, a reading of 60 already scores.
        if (value >= 60 && value < 70) {
            shunjianjizhong = shunjianjizhong + 2;
            return 2;
        }
        else if (value >= 70 && value < 80)
        {
            shunjianjizhong = shunjianjizhong + 5;
            return 5;
        }
        else if (value >= 80 && value < 90)
        {
            shunjianjizhong = shunjianjizhong + 10;
            return 10;
        }
        else if (value >= 90 && value < 100)
        {
            shunjianjizhong = shunjianjizhong + 30;
            return 30;
        }
        else if (value == 100)
        {
            shunjianjizhong = shunjianjizhong + 160;
            return 160;
        }
        return 0;      
    }
    /*瞬间集中结束*/

    /// <summary>
    /// 大脑强壮
    /// 名称：MentalStrength
    /// 参数：int value :专注值
    /// </summary>
    public float MentalStrength(int value) {
        // duration counts consecutive readings above 80, and only some run lengths score: the 2nd
        // reading gives 3, the 1st, 3rd and 4th give 0, and the 5th gives 9.
        if (value > 80)
        {
            duration++;
            if (duration == 2)
            {
                danaoqiangzhuang = danaoqiangzhuang + 3;
                return 3;
            }
            else if (duration == 5)
            {
                danaoqiangzhuang = danaoqiangzhuang + 9;
                return 9; 
            }
            else if (duration > 5)
            {
                // From the 6th reading on, each reading adds 3 × 2^FloorTolnt(duration/5), so 3 up
                // to a run of 24 and 6 from 25 to 49.
                danaoqiangzhuang = danaoqiangzhuang + Mathf.Pow(2, FloorTolnt(duration/5))*3;
                return Mathf.Pow(2, FloorTolnt(duration / 5)) * 3;
            }

        }
        else
        {
            duration = 0;
            return 0;
        }
        // Reached for the 1st, 3rd and 4th readings of a run.
        return 0;
    }
    /*大脑强壮结束*/

    /// <summary>
    /// 抗干扰力
    /// 名称：Anti_distraction
    /// 参数：int att :专注值
    /// 参数：int med :放松值
    /// </summary>
    public float Anti_distraction(int att,int med) {
        // Both readings must fall in the same tier's bands or nothing is awarded, e.g. att 75 with
        // med 45 gives 6, but att 75 with med 55 gives 0. The 90s tier accepts med 50–69, and att
        // 100 needs med of at least 70.
        if (att >= 60 && att < 70 && med >= 30 && med < 40)
        {
            kangkanraoli = kangkanraoli + 3;
            return 3;
        }
        else if (att >= 70 && att < 80 && med >= 40 && med < 50)
        {
            kangkanraoli = kangkanraoli + 6;
            return 6;
        }
        else if (att >= 80 && att < 90 && med >= 50 && med < 60)
        {
            kangkanraoli = kangkanraoli + 12;
            return 12;
        }
        else if (att >= 90 && att < 100 && med >= 50 && med < 70)
        {

            kangkanraoli = kangkanraoli + 30;
            return 30;
        }
        else if (att == 100 && med >= 70)
        {
            kangkanraoli = kangkanraoli + 60;
            return 60;
        }
        return 0;  
    }

    /*抗干扰力结束*/

    /// <summary>
    /// 冲动控制
    /// 名称：ImpulseControl
    /// 参数：int att :专注值
    /// 参数：int med :放松值
    /// </summary>
    public float ImpulseControl(int att, int med)
    {
        // Rewards low attention paired with high relaxation. Attention bands include their upper
        // bound and relaxation bands their lower bound, e.g. att 40 with med 60 gives 1 and att 30
        // with med 75 gives 3. The top award needs att exactly 0 and med exactly 100; att 0 with
        // med 95 gives 0 because the 12 tier needs att above 0.
        if (att > 30 && att <=40 && med >=60 && med < 70)
        {
           chongdongkongzhi = chongdongkongzhi + 1;
           return 1;
        }
        else if (att > 20 && att <= 30 && med >= 70 && med < 80)
        {
            chongdongkongzhi = chongdongkongzhi + 3;
            return 3;
        }
        else if (att > 10 && att <= 20 && med >= 80 && med < 90)
        {
            chongdongkongzhi = chongdongkongzhi + 6;
            return 6;
        }
        else if (att > 0 && att <= 10 && med >= 90 && med < 100)
        {
            chongdongkongzhi = chongdongkongzhi + 12;
            return 12;
        }
        else if (att == 0 && med == 100)
        {
            chongdongkongzhi = chongdongkongzhi + 20;
            return 20;
        }
        return 0;
    }
    /*冲动控制结束*/

    /// <summary>
    /// 程度紧张    
    /// 名称：StressHandeling
    /// 参数：int att :专注值
    /// 参数：int med :放松值
    /// </summary>
    public float StressHandeling(int att, int med)
    {
        // Pairs rising attention with rising relaxation. att 60 falls in the 12 tier (50–60), and
        // the 30 tier starts above 60, e.g. att 65 with med 95 gives 30. The top award needs med
        // exactly 100 with att above 70.
        if (att >= 30 && att < 40 && med >= 60 && med < 70)
        {
            paichujinzhang = paichujinzhang + 3;
            return 3;
        }
        else if (att >= 40 && att < 50 && med >= 70 && med < 80)
        {
            paichujinzhang = paichujinzhang + 6;
            return 6;
        }
        else if (att >= 50 && att <= 60 && med >= 80 && med < 90)
        {
            paichujinzhang = paichujinzhang + 12;
            return 12;
        }
        else if (att > 60 && att <= 70 && med >= 90 && med < 100)
        {
            paichujinzhang = paichujinzhang + 30;
            return 30;
        }
        else if (att > 70 && med == 100)
        {
            paichujinzhang = paichujinzhang + 60;
            return 60;
        }
        return 0f;
    }
    /*程度紧张结束*/

    /// <summary>
    /// 静思入定
    /// 名称：DeepMeditation
    /// 参数：int medValue :放松值
    /// </summary>
    public float DeepMeditation(int medValue)
    {
        // Same run logic as the single-reading FocusConstancy, applied to relaxation readings in
        // medData. Readings above 60 extend the run, the 5th reading is scored by the run's
        // minimum (61–69 gives 5, up to 100 giving 50), and later readings add
        // 2^FloorTolnt(medData.Count/5).
        if (medValue > 60)
        {
            medData.Add(medValue);
            if (medData.Count == 5)
            {
                List<int> lists = new List<int>();
                for (int i = 0; i < medData.Count; i++)
                {
                    lists.Add(medData[i]);
                }

                lists.Sort();
                if (lists[0] > 60 && lists[0] < 70)
                {
                    jingsiruding = jingsiruding + 5;
                    return 5;
                }
                else if (lists[0] >= 70 && lists[0] < 80)
                {
                    jingsiruding = jingsiruding + 10;
                    return 10;
                }
                else if (lists[0] >= 80 && lists[0] < 90)
                {
                    jingsiruding = jingsiruding + 15;
                    return 15;
                }
                else if (lists[0] >= 90 && lists[0] < 100)
                {
                    jingsiruding = jingsiruding + 25;
                    return 25;
                }
                else if (lists[0] == 100)
                {
                    jingsiruding = jingsiruding + 50;
                    return 50;
                }
            }
            else if (medData.Count > 5)
            {
                jingsiruding = jingsiruding + Mathf.Pow(2, FloorTolnt(medData.Count / 5));
                return Mathf.Pow(2, FloorTolnt(medData.Count / 5));
            }
        }
        else
        {
            medData.Clear();
            return 0f;
        }
        // Returned for the first four readings of a run, and when the fifth reading's minimum is
        // above 100.
        return 0f;
    }
    /*静思入定结束*/



}
