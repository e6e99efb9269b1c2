/*
 * Loads the numerical tables from JSON text assets into lists and a localization dictionary, then
 * serves lookups. Init runs Load once per table, with a handler that stores each deserialized row.
 * Destroy empties every collection. The getters hand out the stored lists themselves, so callers
 * share and can change them, and they hold data only after Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace JALMEDEX {
    public sealed class NumericalManager : Singleton<NumericalManager> {

		private List<PlayerLvNumerical> m_playerLvLists = new List<PlayerLvNumerical>();
		private List<PlayerTaskNumerical> m_taskLists = new List<PlayerTaskNumerical>();
		private List<ShopNumerical> m_shopLists = new List<ShopNumerical>();
		private List<SignNumerical> m_signLists = new List<SignNumerical>();

		private Dictionary<string, LocalizationNumerical> m_localizations = new Dictionary<string, LocalizationNumerical> ();

        public void Init() {
			this.Load<PlayerLvNumerical> ("GameData/Numerical/PLAYERLV", (PlayerLvNumerical pln) => {
				m_playerLvLists.Add(pln);
			});

			this.Load<PlayerTaskNumerical> ("GameData/Numerical/PLAYERTASK", (PlayerTaskNumerical ptn) => {
				m_taskLists.Add(ptn);
			});

			this.Load<ShopNumerical> ("GameData/Numerical/SHOP", (ShopNumerical sn) => {
				m_shopLists.Add(sn);
			});

			this.Load<SignNumerical> ("GameData/Numerical/SIGN", (SignNumerical sn) => {
				m_signLists.Add(sn);
			});

			this.Load<LocalizationNumerical> ("GameData/Numerical/LOCALIZATION", (LocalizationNumerical ln) => {
				// Rows are keyed by att_key. Dictionary.Add throws on a repeated key, so each key
				// may appear only once in the table.
				m_localizations.Add(ln.att_key, ln);
			});


        }

        public void Destroy() {
			m_playerLvLists.Clear();
			m_taskLists.Clear ();
			m_shopLists.Clear ();
			m_signLists.Clear ();
			m_localizations.Clear ();
        }

		/// <summary>
		/// Parses the asset with LitJson and builds one T per element of the top-level "Property"
		/// array, passing each to the handler in order. A missing asset only logs a warning and
		/// loads nothing. The asset is unloaded after parsing.
		/// </summary>
		public void Load<T> (string name, System.Action<T> handler) where T : IProperty, new() {
			
			TextAsset ta = Singleton<ResourceManager>.Instance.LoadObject(name, typeof(TextAsset)) as TextAsset;
			if (ta == null) {
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat ("the {0} of resource is not exist!!!", name);
				Singleton<LogManager>.Instance.Log (sb.ToString (), LogManager.ELogType.ELT_Warning);
				return;
			}
			JsonData jsonData = JsonMapper.ToObject (ta.ToString().Trim());
			JsonData jdProperty = jsonData["Property"];
			for (int j = 0; j < jdProperty.Count; j++) {
				T t = new T();
				t.Deserialize (jdProperty [j]);
				handler (t);
			}
			Singleton<ResourceManager>.Instance.UnloadAsset(ta);

		}


		public PlayerLvNumerical GetPlayerLvData(int index) {
			return m_playerLvLists [index];
		}
		public int GetMaxLv() {
			// Levels are indexed from 0, so the highest level is the row count minus one; with no
			// rows this returns -1.
			return m_playerLvLists.Count - 1;
		}

		public List<PlayerTaskNumerical> GetTaskList() {
			return m_taskLists;
		}

		public List<ShopNumerical> GetShopList() {
			return m_shopLists;
		}

		public List<SignNumerical> GetSignList() {
			return m_signLists;
		}

		/// <summary>
		/// Returns an empty string when the key is unknown or when LangKey is neither Lang_EN nor
		/// Lang_CN.
		/// </summary>
		public string GetLocalizationText(string key, string LangKey) {
			string str = string.Empty;

			LocalizationNumerical ln = null;
			if (m_localizations.TryGetValue (key, out ln)) {
				switch (LangKey) {
					case "Lang_EN":
						str = ln.att_En;
						break;
					case "Lang_CN":
						str = ln.att_Cn;
						break;
				}
			}

			return str;
		}
	}

}
