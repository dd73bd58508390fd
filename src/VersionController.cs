/*
 * Keeps the version of the downloaded resource update in version.txt under persistentDataPath and
 * compares version strings. GetVersion falls back to the shipped version when no file exists.
 * DeleteVersionResources removes the file together with the stage-configs folder.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 检查大版本
/// </summary>

public class VersionController
{
	public static readonly string versionFilePath = Application.persistentDataPath+"/version.txt";
	public static readonly string stageConfigDirPath = Application.persistentDataPath+"/stage-configs";
	
	
	/// <summary>
	/// 检查大版本信息,确定是否需要更新大版本
	/// </summary>
	/// <returns>0：通过auth验证 1:客户端版本低 2.有新版本需要更新 3:服务器维护中 </returns>
	/// <param name="version1">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="version2">
	/// A <see cref="System.String"/>
	/// </param>
	public static int CheckVersion(string version1,string version2){
		Debugger.Log(version1+" "+version2);
		// Both strings need at least three dot-separated numeric parts, or parsing throws; extra
		// parts are ignored.
		string[] v1 = version1.Split('.');
		string[] v2 = version2.Split('.');
		
		int a1 = int.Parse(v1[0]);
		int a2 = int.Parse(v2[0]);
		int b1 = int.Parse(v1[1]);
		int b2 = int.Parse(v2[1]);
		int c1 = int.Parse(v1[2]);
		int c2 = int.Parse(v2[2]);
		
		// The first differing part decides. Behind at major or minor gives 1, behind only at patch
		// gives 2, ahead at any level gives 3, and equal gives 0. For example, 1.2.3 against 1.2.5
		// gives 2, against 1.3.0 gives 1, and 2.0.0 against 1.9.9 gives 3.
		if (a1 < a2)
		{
			return 1;
		}
		else if (a1 > a2)
		{
			return 3;
		}else if (a1 == a2)
		{
			if (b1 < b2)
			{
				return 1;
			}
			
			else if (b1 > b2)
			{
				return 3;
			}
			else if (b1 == b2)
			{
				if (c1 < c2)
				{
					return 2;
				}
				else if (c1 > c2)
				{
					return 3;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 获取上次垃圾包版本信息
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	public static string GetVersion()
	{
		if(!File.Exists(versionFilePath))
		{
			return ResourcesMgr.Instance.Version;
		}
		
		return File.ReadAllText(versionFilePath);
	}
	
	public static string GetVersion(string defaultVersion)
	{
		if(!File.Exists(versionFilePath))
		{
			return defaultVersion;
		}
		
		return File.ReadAllText(versionFilePath);
	}
	
	public static string GetApplicationVersion()
	{
		return ResourcesMgr.Instance.Version;
	}
	
	public static void WriteVersion(string version)
	{
		if(!File.Exists(versionFilePath))
		{
			FileStream ts = File.Create(versionFilePath);
			ts.Close();
		}
		
		File.WriteAllText(versionFilePath, version);
	}
	
	/// <summary>
	/// 删除上次下载位置的版本资源文件
	/// </summary>
	public static void DeleteVersionResources(){
		
		if(File.Exists(versionFilePath)){
			File.Delete(versionFilePath);
		}
		
		if(Directory.Exists(stageConfigDirPath)){
			Directory.Delete(stageConfigDirPath, true);
		}
	}
	

}
