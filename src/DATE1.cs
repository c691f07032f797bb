/*
 *DATE1 class 用户XML文件
 */


using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// One serializable record in the player file's date1 array; XmlSerializer uses the empty
/// constructor when reading and writes each field under its XmlElement name.
/// </summary>
[Serializable]
public class DATE1{
	
	[XmlElement(	"Day")		] [SerializeField] public string day = string.Empty;
	[XmlElement(	"TotalTime")] [SerializeField] public int totalTime;
	[XmlElement(	"MedTotalTime")] [SerializeField] public int medTotalTime;
	[XmlElement(	"DeepMedTime")] [SerializeField] public int deepMedTime;
    [XmlElement("Practice_Finished")] [SerializeField] public int practice_finished;
    [XmlElement("Evening")] [SerializeField] public int evening;
    [XmlElement("Midnight")] [SerializeField] public int midnight;

	public DATE1(){}
	/// <summary>
	/// Only day and the three time fields are set here; practice_finished, evening and midnight
	/// stay 0.
	/// </summary>
	public DATE1(string day,int totalTime, int medTotalTime, int deepMedTime)
	{
		this.day = day;
		this.totalTime = totalTime;
		this.medTotalTime = medTotalTime;
		this.deepMedTime = deepMedTime;
	}

}
