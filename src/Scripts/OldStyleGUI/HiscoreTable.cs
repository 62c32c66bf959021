/*
 * Keeps two tables of Size records. The local one is stored in PlayerPrefs under keys prefixed
 * with the given name. The internet one is fetched from the given link by a coroutine that parses
 * JSON. Scores are submitted synchronously as a form signed with an MD5 of the key, the escaped
 * name and the score. Initialize must run before any other member, because it fills both lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Controls/HiscoreTable")]
public class HiscoreTable : MonoBehaviour 
{
	#region Записи рекордов
	/// <summary>
	/// Immutable name and points pair, used in both tables.
	/// </summary>
	public class Record
	{
		private string m_Name;
		private int m_Points;
		
		public Record(string _name, int _points)
		{
			m_Name = _name;
			m_Points = _points;
		}
		
		public string Name
		{
			get { return m_Name; }
		}
		
		public int Points
		{
			get { return m_Points; }
		}
	}
	#endregion

	#region Объявления перечислений
	public enum EConnectionResult
	{
		Unknown,					// Неизвестный результат
	    Success,					// Успех
		ConnectionError,			// Ошибка подключения
		DataError					// Ошибка данных
	}
	#endregion
	
	/// <summary>
	/// Unknown while a fetch is running. It becomes Success, DataError or ConnectionError when the
	/// fetch finishes.
	/// </summary>
	private EConnectionResult m_RetriveStatus;
	
	List<Record> m_InetTable = new List<Record>();
	List<Record> m_LocalTable = new List<Record>();
	
	string m_Link = string.Empty;
	string m_Name = string.Empty;
	
	#region Свойства
	/// <summary>
	/// Placed before the name and score when building the cc_hash field.
	/// </summary>
	public static string		SecretKey { get { return "YOUR_SECRET_KEY"; } }
	public static string		AppName { get { return "MissDiablo"; } }
	/// <summary>
	/// Length of both tables, and the limit sent in the fetch URL.
	/// </summary>
	public static int			Size { get { return 11; } }
	/// <summary>
	/// Seconds measured with realtimeSinceStartup, so a game paused through timeScale does not stop
	/// the timeout.
	/// </summary>
	public static double		Timeout { get { return 10f; } }
	#endregion

	
	/// <summary>
	/// Appends to the lists, so calling it twice doubles their length. Local names are unescaped
	/// because SaveLocalTable stores them escaped.
	/// </summary>
	public void Initialize(string _Link, string _Name)
	{
		m_Link = _Link;
		m_Name = _Name;
		
		for (int lc1=0; lc1<Size; ++lc1)
			m_InetTable.Add(new Record(string.Empty, 0));

		for (int lc1=0; lc1<Size; ++lc1)
		{
			m_LocalTable.Add(new Record(
				WWW.UnEscapeURL(PlayerPrefs.GetString(m_Name + "/m_HiscoreName" + lc1.ToString(), string.Empty)), 
				PlayerPrefs.GetInt(m_Name + "/m_HiscoreValue" + lc1.ToString(), 0)));
		}
	}

	public bool HasPlace(int _Points)
	{
		// Compares with the last stored entry. Zero never qualifies, and a tie with the last entry
		// does.
		return _Points > 0 && _Points >= m_LocalTable[Size - 1].Points;
	}
	
	public int PushRecord(Record _Record)
	{
		// Inserts before the first entry with equal or lower points, so a new record ranks above
		// ties. For example, 300 pushed into [500, 300, ...] lands at index 1. The list grows by
		// one, and only the first Size entries are saved.
		for (int lc1=0; lc1<Size; ++lc1)
		{
			if (_Record.Points >= m_LocalTable[lc1].Points)
			{
				m_LocalTable.Insert(lc1, _Record);
				SaveLocalTable();
				return lc1;
			}
		}
		
		// Returned only when the record is below every stored entry.
		return -1;
	}
	
	public Record GetInet(int _index) { return m_InetTable[_index]; }
	public Record GetLocal(int _index) { return m_LocalTable[_index]; }
	
	public EConnectionResult SubmitScoresToInternet(string playerName, int scores)
	{
		// The name is escaped before it goes into both the form and the hash, so the hash covers
		// the escaped text.
		playerName = WWW.EscapeURL(playerName);
		
		WWWForm form = new WWWForm();
		
		form.AddField("cc_playername", playerName);
		form.AddField("cc_score", scores.ToString());
		
		string hashStr = String.Empty;
		hashStr += SecretKey;		
		hashStr += playerName;
		hashStr += scores.ToString();

		form.AddField("cc_gamename", AppName);		
		form.AddField("cc_hash", HashString(hashStr));
		form.AddField("cc_prot_ver", "1.0");

		double startTime = Time.realtimeSinceStartup;
		// The wait below blocks the calling thread until the request is done, has failed, or the
		// timeout has passed.
		WWW www = new WWW(m_Link, form);

		// Ждем завершения запроса, при ошибке - выходим из обработки
		while(!www.isDone && www.error == null) 
		{
			// если запрос не выполнен за timeout со времени начала запроса, то сгенерировать ошибку таймаута
			if(Time.realtimeSinceStartup - startTime > Timeout)				
			{
				return EConnectionResult.ConnectionError;	// Возвращаем ошибку подключения
			}
		}
		
        // если ошибка в запросе wait - возвращаем ошибку подключения
		if(www.error != null) 
		{
			return EConnectionResult.ConnectionError;		// Возвращаем ошибку подключения
		}

		// A body of exactly "-1" is reported as a data error, and any other successful reply as
		// success.
		if (www.text == "-1")
		{
			return EConnectionResult.DataError;				// Возвращаем ошибку данных
		}

		return EConnectionResult.Success;					// функция выполнена успешно
	}
	
	public EConnectionResult RetriveStatus
	{ 
		get {return m_RetriveStatus; }
	}
	
	/// <summary>
	/// Stops a running fetch by name before starting a new one, so only one fetch updates the table
	/// at a time.
	/// </summary>
	public void RetriveScoresFromInternet()
	{
		StopCoroutine("RetriveScoresFromInternet_Process");
		StartCoroutine("RetriveScoresFromInternet_Process");
	}
	
	public IEnumerator RetriveScoresFromInternet_Process()
	{
		m_RetriveStatus = EConnectionResult.Unknown;

		WWW tableReq = new WWW(m_Link + "?offset=0&limit=" + Size.ToString());

		yield return tableReq;				

		// The old table is replaced only after the request finishes, so GetInet keeps returning
		// the previous records until then.
		m_InetTable = new List<Record>();
		
		// Entries missing playername or score are skipped. Short results are padded with empty
		// records up to Size, and longer results are kept whole.
		if (tableReq.error == null  && tableReq.isDone && tableReq.text != string.Empty)               
		{
			try
			{
				JSONObject hiscores = new JSONObject(tableReq.text);

				JSONObject items = hiscores["scores"];
			    for(int j = 0; j < items.Count; j++)
			    {
				    JSONObject item = items[j];
			        if (item != null && item.HasField("playername") && item.HasField("score"))
			        {
			            string playerName = WWW.UnEscapeURL(item["playername"].str);
						int playerScore = Convert.ToInt32(item["score"].str, System.Globalization.CultureInfo.InvariantCulture);

						m_InetTable.Add(new Record(playerName, playerScore));
			        }
			    }

			    for (int lc1 = m_InetTable.Count; lc1 < Size; ++lc1)
			    {
			        m_InetTable.Add(new Record(string.Empty, 0));
			    }

			    m_RetriveStatus = EConnectionResult.Success;
			}
			catch (Exception e)
			{
			    // Size empty records are appended after any entries parsed before the exception.
			    for (int lc1 = 0; lc1 < Size; ++lc1)
			    {
			        m_InetTable.Add(new Record(string.Empty, 0));
			    }

			    m_RetriveStatus = EConnectionResult.DataError;
			}
        }
		else
		{
		    for (int lc1 = 0; lc1 < Size; ++lc1)
		    {
		        m_InetTable.Add(new Record(string.Empty, 0));
		    }

		    m_RetriveStatus = EConnectionResult.ConnectionError;
		}
	}

	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as lowercase hex, 32 characters long.
	/// </summary>
	private string HashString(string Value)
    {
        MD5 Hash = new MD5CryptoServiceProvider();
        byte[] Data = Encoding.UTF8.GetBytes(Value);
        Data = Hash.ComputeHash(Data);
        string Result = String.Empty;
		for (int lc1 = 0; lc1 < Data.Length; lc1++)
            Result += Data[lc1].ToString("x2").ToLower();

        return Result;
    }
	
	private void SaveLocalTable()
	{
		// Writes only the first Size entries, escaping names so that Initialize can unescape them.
		for (int lc1=0; lc1<Size; ++lc1)
		{
			PlayerPrefs.SetString(m_Name + "/m_HiscoreName" + lc1.ToString(), WWW.EscapeURL(m_LocalTable[lc1].Name));
			PlayerPrefs.SetInt(m_Name + "/m_HiscoreValue" + lc1.ToString(), m_LocalTable[lc1].Points);
		}
	}
}
