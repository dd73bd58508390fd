/*
 * Sends commands to the auth or game server over Unity WWW and routes each reply to the caller's
 * callbacks by its ret code. A payload is compressed, given a four-byte random prefix and posted.
 * A coroutine waits for the WWW, then Processor strips the prefix, decompresses, parses the JSON
 * and caches it per command and cmdOrder before the callbacks run. Each request is tracked under
 * cmd plus cmdOrder in three maps: the WWW cache, the reply cache, and a flag map that
 * DisposeExecutingWWW clears to cancel it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class HttpClient : MonoBehaviour 
{
	//单件
	private static HttpClient instance;
	/// <summary>
	/// Double-checked lock; the first access builds a GameObject carrying this component, and that
	/// object survives scene loads.
	/// </summary>
	public static HttpClient INSTANCE
	{
		get{
			if( instance == null ){
				lock( locker ){
					if( instance == null )
					{
						instance = CreateSingleton();
					}
				}
			}
			
			return instance;
		} 
	}
	
	private static readonly object locker = new object();
	
	private static HttpClient CreateSingleton()
	{
		GameObject go=new GameObject();
		go.name="HttpClient";
		DontDestroyOnLoad(go);
		
		return go.AddComponent<HttpClient>();
	}
	
	public static ServerAddress authServerAddress;//验证服务器地址
	
	public static ServerAddress gameServerAddress;//游戏服务器地址
	
	/// <summary>
	/// Keyed by command, then by cmdOrder; it holds a copy of a reply only while Processor runs
	/// that request's callbacks.
	/// </summary>
	private Map<string,Map<int,Map<string,object>>> dataMap = new Map<string, Map<int, Map<string, object>>>(); //缓存返回对象
	
	private Map<string,Map<int,WWW>> wwwCacheMap = new Map<string, Map<int, WWW>>();	//缓存www对象

	/// <summary>
	/// Keys are cmd_cmdOrder. Processor goes on only when the value for its key reads true.
	/// </summary>
	private Map<string,bool> wwwFlagMap = new Map<string, bool>();
	
	/// <summary>
	///发送Post请求，返回-1表示未连接网络
	/// </summary>
	public int Post(string cmd,byte[] postData,object rePostObj, int cmdOrder, CommandExecutor.SuccCallback succCallback, CommandExecutor.FailCallback failCallback,CommandExecutor.ErrorCallback errorCallback)
	{
		return Post(cmd, postData,rePostObj, cmdOrder, succCallback, failCallback, errorCallback, false);
	}
	
	/// <summary>
	///发送Post请求，返回-1表示未连接网络
	/// </summary>
	public int Post(string cmd,byte[] postData,object rePostObj, int cmdOrder, CommandExecutor.SuccCallback succCallback, CommandExecutor.FailCallback failCallback,CommandExecutor.ErrorCallback errorCallback, bool isShowLoad)
	{
		byte[] compressedData = ZipUtil.Compress(postData);
		string url;
		// Only the AUTH command goes to the auth server; every other command uses the game server.
		if(cmd.Equals(CommandConstants.AUTH)){
			url=GetAuthServerURL();
		}else{
			url=GetGameServerURL();
		}
		// The WWW begins sending as soon as it is constructed; PostData only waits on it.
		WWW www = new WWW(url,EncryptData(compressedData));
		
		return Post( cmd,www,rePostObj, cmdOrder, succCallback, failCallback, errorCallback,isShowLoad);
	}

	//======新版===========
	public int Post(string cmd, WWW www,object rePostObj, int cmdOrder, CommandExecutor.SuccCallback succCallback, CommandExecutor.FailCallback failCallback,CommandExecutor.ErrorCallback errorCallback, bool isShowLoad)
	{
		StartCoroutine(PostData(cmd,www,rePostObj, cmdOrder, succCallback,failCallback,errorCallback,isShowLoad));
		
		// Returns the cmdOrder it was given; the reply arrives later through the callbacks.
		return cmdOrder;
	}
	private IEnumerator PostData(string cmd,WWW www,object rePostObj, int cmdOrder, CommandExecutor.SuccCallback succCallback, CommandExecutor.FailCallback failCallback,CommandExecutor.ErrorCallback errorCallback, bool isShowLoad)
	{			
		// Registers the request before yielding, so DisposeExecutingWWW can find and cancel it
		// while it is in flight.
		Put(cmd,cmdOrder,www);
		
		wwwFlagMap.Put(cmd+"_"+cmdOrder,true);
		yield return www;
		
		Processor(cmd,www,rePostObj,cmdOrder,succCallback,failCallback,errorCallback,isShowLoad);
	}
	
	//====补救===========
	private IEnumerator NewPostData(object paramMap){
		
		Map<string,object> map=(Map<string,object>)paramMap;
		
		string cmd=(string)map.Get("cmd");
		WWW www=(WWW)map.Get("www");
		object rePostObj=map.Get("rePostObj");
		int cmdOrder=(int)map.Get("cmdOrder");
		CommandExecutor.SuccCallback succCallback=(CommandExecutor.SuccCallback)map.Get("succCallback");
		CommandExecutor.FailCallback failCallback=(CommandExecutor.FailCallback)map.Get("failCallback");
		CommandExecutor.ErrorCallback errorCallback=(CommandExecutor.ErrorCallback)map.Get("errorCallback");
		bool isShowLoad=(bool)map.Get("isShowLoad");
		
		wwwFlagMap.Put(cmd+"_"+cmdOrder,true);
		yield return www;
		
		Processor(cmd,www,rePostObj,cmdOrder,succCallback,failCallback,errorCallback,isShowLoad);
	}
	//====补救===========
	
	
	private delegate void SuccCallback();
	private delegate void FailCallback();
	private delegate void ErrorCallback();
	private void Processor(string cmd,WWW www,object rePostObj, int cmdOrder, CommandExecutor.SuccCallback succCallback, CommandExecutor.FailCallback failCallback,CommandExecutor.ErrorCallback errorCallback, bool isShowLoad)
	{
		// A request cancelled through DisposeExecutingWWW has lost its flag and is not processed
		// here.
		if(GetWWWFlag(cmd,cmdOrder)==false){
			return;
		}
		
		if(isShowLoad)
		{
			try
			{
				Messenger.Broadcast("NetLoadingClose");
			}catch(System.Exception){}
		}
		
		if(!WWWErrorChecker(www))
		{
			byte[] data = www.bytes;
			// Reverses the sending steps in the opposite order: drops the four-byte prefix, then
			// decompresses.
			byte[] uncompressedData = ZipUtil.Decompress(DencryptData(data));
			
			string bufferStr = Encoding.UTF8.GetString(uncompressedData);
			Debugger.Log("response received: " + cmd);
						
			Dictionary<string,object>  returnMap = MiniJSON.Json.Deserialize(bufferStr) as Dictionary<string,object>;
			
			// Cached so the success callback can read this reply through GetResponseData before
			// Remove below clears it.
			Put(cmd,cmdOrder,returnMap);
			
			Player player=Player.Instance;
			
			// Concatenating with an empty string turns the boxed JSON value into text for
			// int.Parse.
			int ret=int.Parse(string.Empty+returnMap["ret"]);
			
			if(ret == (int)ReturnStatus.SUCC)
			{
				if(succCallback!=null){succCallback(cmdOrder);}
			}else if(ret == (int)ReturnStatus.TOKEN_CANT_USE)
			{
				
					 
				// Clears the login flags and issues the same command again, passing the original
				// rePostObj and callbacks to the new request.
				player.IsLogined=false;
				player.IsCanLogin=true;
				//重新登录 之前那次进来  成功后继续执行之前的命令
				CommandExecutor.Execute(cmd,rePostObj,succCallback,failCallback,errorCallback);
				
			}else if(ret == (int)ReturnStatus.BUSY){
				
				// BUSY and any ret value not handled above both go to failCallback; transport
				// errors go to errorCallback instead.
				if(failCallback!=null){failCallback(cmdOrder);}
				
				}else if(ret == (int)ReturnStatus.COOKIE_ILLEGAL || ret == (int)ReturnStatus.COOKIE_TIMEOUT ){
							// Cookie errors also clear IsAuthed before the command is issued
							// again, unlike the token branch, which leaves it set.
							player.IsAuthed=false;
							player.IsLogined=false;
							player.IsCanLogin=true;
							
							//重新验证 成功后继续执行之前的命令
							CommandExecutor.Execute(cmd,rePostObj,succCallback,failCallback,errorCallback);
				}else{
					if(failCallback!=null){failCallback(cmdOrder);}
				}
			
		}else{
			
			if(errorCallback!=null){errorCallback(cmdOrder);}
			
		}
		
		// Cleanup runs after every path through the branches above, including those that issue the
		// command again.
		Remove(cmd, cmdOrder);
		wwwFlagMap.Remove(cmd+"_"+cmdOrder);	
		www.Dispose();
	}
	
	private bool WWWErrorChecker(WWW www)
	{
		if( www.error != null )
		{
			Debugger.Log(www.error);
			return true;
		}else{
			return false;
		}
	}
	
	
	private void Put(string cmd, int cmdOrder, Dictionary<string,object> returnDict)
	{
		Map<int,Map<string,object>> cmdReponseMap = dataMap.Get(cmd);
		if(cmdReponseMap == null)
		{
			cmdReponseMap = new Map<int, Map<string, object>>() ;
			dataMap.Put(cmd, cmdReponseMap);
		}
		
		Map<string,object> tmp = new Map<string, object>() ;
		
		foreach (var  pair in returnDict)
		{
			tmp.Put(pair.Key,pair.Value);
		}

		cmdReponseMap.Put(cmdOrder, tmp);
	}
	
	private void Put(string  cmd, int  cmdOrder, WWW www)
	{
		Map<int,WWW> cmdWwwMap = wwwCacheMap.Get(cmd);
		if(cmdWwwMap == null)
		{
			cmdWwwMap = new Map<int, WWW>() ;
			wwwCacheMap.Put(cmd, cmdWwwMap);
		}
		
		cmdWwwMap.Put(cmdOrder, www);
	}
	
	public Map<string,object> GetResponseData(string  cmd, int cmdOrder)
	{
		Map<int,Map<string,object>> cmdReponseMap = dataMap.Get(cmd);
		if(cmdReponseMap != null)
		{
			return cmdReponseMap.Get(cmdOrder);
		}
		
		return null;
	}
	
	private WWW GetExecutingWWW(string cmd, int cmdOrder)
	{
		Map<int,WWW> cmdWwwMap = wwwCacheMap.Get(cmd);
		if(cmdWwwMap != null)
		{
			return cmdWwwMap.Get(cmdOrder);
		}
		
		return null;
	}
	
	public void DisposeExecutingWWW(string cmd, int cmdOrder)
	{
		WWW www = GetExecutingWWW( cmd,  cmdOrder);
		// Only a request still in flight is cancelled; a finished one is left for Processor to
		// clean up.
		if(www!=null && !www.isDone) 
		{
			wwwFlagMap.Remove(cmd+"_"+cmdOrder);
			www.Dispose();
		}
	}
	
	public bool GetWWWFlag(string cmd, int cmdOrder)
	{
		lock(locker)
		{
			return wwwFlagMap.Get(cmd+"_"+cmdOrder);
		}
	}
	
	public void Remove(string cmd, int cmdOrder)
	{
		Map<int,Map<string,object>> cmdReponseMap = dataMap.Get(cmd);
		if(cmdReponseMap != null)
		{
			cmdReponseMap.Remove(cmdOrder);
		}
		
		Map<int,WWW> cmdWwwMap = wwwCacheMap.Get(cmd);
		if(cmdWwwMap != null)
		{
			cmdWwwMap.Remove(cmdOrder);
		}
	}
	
	private static string GetAuthServerURL()
	{
		return "http://"+authServerAddress.Ip+":"+authServerAddress.Port;
	}
	
	private static string GetGameServerURL()
	{
		return "http://"+gameServerAddress.Ip+":"+gameServerAddress.Port;
	}
	
	private byte[] EncryptData(byte[] data)
	{
		// Prepends four random bytes, each from 0 to 127, before the payload, so a 10-byte payload
		// becomes 14 bytes. DencryptData drops the same four.
		byte[] enData = new byte[data.Length + 4];
		for(int i=0; i<4; i++){
			enData[i] = (byte)Random.Range(0,128);
		}
		System.Array.Copy(data,0,enData,4,data.Length);
		
		return enData;
	}
	
	private byte[] DencryptData(byte[] data)
	{
		// Input shorter than four bytes gives a negative array length and throws.
		byte[] deData = new byte[data.Length-4];
		System.Array.Copy(data,4,deData,0,deData.Length);
		
		return deData;
	}
}
