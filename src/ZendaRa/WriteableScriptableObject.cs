using System.IO;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// An asset whose data also lives in the game's database.
    /// </summary>
    public class WriteableScriptableObject : ScriptableObject
    {
        private const string DATABASE_NAME = "game.db";

        /// <summary>
        /// The schema that a new database file is created with.
        /// </summary>
        private const string SCHEMA_PATH = "Schema";

        public DbAccess DatabaseAccess { get; private set; }

        /// <summary>
        /// Opens the database file under the persistent data path, creating its tables when the
        /// file is new.
        /// </summary>
        public virtual void Init()
        {
            string path = Path.Combine(Application.persistentDataPath, DATABASE_NAME);
            bool isNew = !File.Exists(path);
            DatabaseAccess = new DbAccess("URI=file:" + path);
            if (isNew)
            {
                DatabaseAccess.ExecuteNonQuery(Resources.Load<TextAsset>(SCHEMA_PATH).text);
            }
        }
    }
}
