/*
 * One entry of the table that RMSData keys by string and stores as JSON. Newtonsoft.Json writes
 * the public get/set properties and uses the parameterless constructor to rebuild entries when
 * loading.
 */
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// 数据格式:path(给其他程式取用的),ResPath(资源的路径),AstName(打bundle后的名称)
/// </summary>
[System.Serializable]
public class ResData
{
	public ResData()
	{
		
	}
	public string Main{get;set;}
	public string ResPath{get;set;}
	public string AstName{get;set;}
	public int Version{get;set;}
	public string MD5{ get; set;}
	
	public ResData( string main , string respath , string astname,int version,string iMD5)
	{
		Main     = main;
		ResPath  = respath;
		AstName  = astname;
		Version  = version;
		MD5 = iMD5;
	}
}
