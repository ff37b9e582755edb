/*
 * Reads and writes text files in Application.persistentDataPath, passing the content through
 * RSAEncryption in both directions. GalaxyMapManage uses it for its save file.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class WriteReadDJsonData : MonoBehaviour {

	public static WriteReadDJsonData _instance;
		void Awake () {
			_instance = this;
		}
	void Start () {
	}
	void Update () {
	}

    /// <summary>
    /// Returns null when the file is missing or empty; otherwise returns the text after
    /// RSAEncryption.Decipher.
    /// </summary>
    public string LoadJsonFromFile(string filename){
		if (!File.Exists (Application.persistentDataPath + "/" + filename)) {
			Debug.Log ("文件不存在");
			return null;
		}
		//读取
		StreamReader streamReader = new StreamReader(Application.persistentDataPath + "/" + filename);
		string readStr = streamReader.ReadToEnd();
		streamReader.Dispose();
		streamReader.Close();
		string readData = RSAEncryption.Decipher(readStr);
        if (readStr.Length > 0) {
            Debug.Log (filename + "数据读取成功");
            return readData;
        }else{
			Debug.Log (filename + "文件内无数据");
			return null;
		}
	}
		public void ForceSaveJson(string JsonStr,string filename){
			string mJsonStr = RSAEncryption.Encrypt(JsonStr);
			string filePath = Application.persistentDataPath + "/" + filename;
			// Replaces any existing file and writes with the platform default encoding.
			File.WriteAllText (filePath,mJsonStr,Encoding.Default);
			Debug.Log ("保存文件成功:" + filePath);
		}
}
