/*
 * Holds a table of rows, each pairing a GooglePlayGamesAchievementIdName with a string id and an
 * integer value. The table is rebuilt from a tab-separated text asset whenever the editor
 * validates the asset. GetId and GetValue then look up a row by its enum name with a linear scan.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cross
{
	public class GooglePlayGamesAchievementId : ScriptableObject
	{
		[SerializeField]protected TextAsset excel;
	
		[System.Serializable]
		public class Data
		{
			public GooglePlayGamesAchievementIdName name;

			public string id;

            public int value;

			public Data(GooglePlayGamesAchievementIdName name, string id, int value)
			{
				this.name = name;
				this.id = id;
                this.value = value;
			}
		}
		
		[SerializeField] protected List<Data> data = new List<Data>();
		
		void OnValidate() {
			if (excel == null)
				return;

            // Carriage returns are removed before splitting on newlines, so CRLF and LF files give
            // the same lines; blank lines, such as a trailing one, are skipped below.
            string[] lines = excel.text.Replace("\r", string.Empty).Split(new string[] { "\n" }, System.StringSplitOptions.None);
            // The list is replaced on each validation, so any rows edited by hand are overwritten
            // by the text asset's contents.
            data = new List<Data>();

            for (int i = 0, max = lines.Length; i < max; i++)
            {
                if (string.IsNullOrEmpty(lines[i]))
                    continue;

                string[] splits = lines[i].Split(new string[] { "\t" }, System.StringSplitOptions.None);

                // Each line needs at least three tab-separated columns. The first must exactly
                // match an enum member name, and the third must be an integer; otherwise Parse
                // throws and later lines are not read.
                data.Add(new Data((GooglePlayGamesAchievementIdName)System.Enum.Parse(typeof(GooglePlayGamesAchievementIdName), splits[0]), splits[1], int.Parse(splits[2])));
            }
		}
		
		/// <summary>
		/// Returns the id of the first row whose name matches, so duplicate names resolve to the
		/// earliest row. An empty string is returned when nothing matches.
		/// </summary>
		public string GetId (GooglePlayGamesAchievementIdName name)
		{
			if (data == null || data.Count <= 0)
				return string.Empty;
			
			for (int i = 0, max = data.Count; i < max; i++) {
				
				if (data [i] == null)
					continue;
				
				if (data [i].name == name) {
					return data [i].id;
				}
			}
			
			return string.Empty;
		}

        /// <summary>
        /// Same scan as GetId, but returns the row's value, or 0 when the table is empty or the
        /// name is absent.
        /// </summary>
        public int GetValue (GooglePlayGamesAchievementIdName name)
        {
            if (data == null || data.Count <= 0)
                return 0;

            for (int i = 0, max = data.Count; i < max; i++)
            {
                if (data[i] == null)
                    continue;

                if (data[i].name == name)
                {
                    return data[i].value;
                }
            }

            return 0;
        }
	}
}
