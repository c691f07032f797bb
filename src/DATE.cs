/*
 *DATE class 用户XML文件
 */


using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// One serializable record stored in the player file's date array; each field becomes the child
/// element named in its XmlElement attribute, and the public parameterless constructor lets
/// XmlSerializer create instances when reading.
/// </summary>
[Serializable]
public class DATE{
	
	[XmlElement("Name")]   [SerializeField] public string name =string.Empty ;
	[XmlElement("EP")]  [SerializeField] public int ep ;
	[XmlElement("Status")]  [SerializeField] public int status ;
	[XmlElement("Level")]  [SerializeField] public int level ;
	[XmlElement("Breed")]  [SerializeField] public int breed ;
	[XmlElement("DemandEP")]  [SerializeField] public int demandEP ;
	[XmlElement("MindCrystallization")]  [SerializeField] public int mindCrystallization ;
	[XmlElement("ID")]  [SerializeField] public int id ;
	
	public DATE(){}
	/// <summary>
	/// Sets every field except mindCrystallization, which stays 0 until assigned directly.
	/// </summary>
	public DATE(int id ,string name, int ep, int status, int level, int breed,int demandEP)
	{
		this.name = name;
		this.ep = ep;
		this.status = status;
		this.level = level;
		this.breed = breed;
		this.demandEP = demandEP;
		this.id = id;
	}
}
