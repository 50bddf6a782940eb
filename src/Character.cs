using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

/// <summary>
/// Character
/// 
/// Character instances represent a unique character/save. They are serializable
/// objects that can be stored as a file. Only one Character instance may be
/// active at a time.
/// </summary>
public class Character
{
	/// <summary>
	/// The level tables are sized from this value when the class loads. Raising it afterwards makes
	/// SetLevel index past their end.
	/// </summary>
	public static int MAX_LEVEL = 20;
	
	private static Character _character;
	private Character.Data   _data = new Character.Data();
	/// <summary>
	/// Index i holds the value for level i+1.
	/// </summary>
	private static int[]     LEVEL_XP = new int[MAX_LEVEL];	// XP requirement to reach given level
	private static int[]     LEVEL_HP = new int[MAX_LEVEL];	// Base HP given to character
	
	private Character(string name)
	{
		// Initialize XP/HP requirements per level
		for (int i = 0; i < MAX_LEVEL; i++) {
			// For level 2 (i = 1): 2^2.8 is about 6.96, truncated to 6, so 60 * (6 - 1) = 300 XP.
			LEVEL_XP[i] = 60 * ((int)Mathf.Pow(i+1, 2.8f) - 1);
			// HP starts at 100 for level 1 and adds 15 per level, so level 20 has 385.
			LEVEL_HP[i] = 100 + (i*15);
		}
		LEVEL_XP[0] = 0; // Override initial level

		_data.name      = name;
		_data.level     = 1;
		_data.xp        = 0;
		_data.hp        = LEVEL_HP[0];
		_data.resources = 100;
	}

	private static Character instance() { return _character; }

	public string name      { get { return _data.name;      } }
	public int    level     { get { return _data.level;     } }
	public int    xp        { get { return _data.xp;        } }
	public double health    { get { return _data.hp;        } }
	public int    resources { get { return _data.resources; } }

#region Public Static Methods
	public static Character Create(string name)
	{
		// Only one character is active at a time. The previous one is replaced without being
		// saved.
		_character = new Character(name);
		return _character;
	}

	/// <summary>
	/// Reads "&lt;name&gt;.char" relative to the working directory. File.Open throws if the file
	/// does not exist.
	/// </summary>
	public static Character Load(string name)
	{
		String saveFile = name + ".char";
		Stream stream = File.Open(saveFile, FileMode.Open);
		if (stream != null) {
			// The constructor fills the level tables; its default data is then replaced by the
			// file contents.
			_character = new Character(name);
			BinaryFormatter bf = new BinaryFormatter();

			// Load from a different assembly (e.g. different version)
			// ref: http://stackoverflow.com/questions/1408230/net-binaryserialize-across-applications
			bf.Binder = new VersionDeserializationBinder();

			try {
				_character._data = (Character.Data)bf.Deserialize(stream);
			} finally {
				stream.Close();
			}
		}
		return _character;
	}

	/// <summary>
	/// Requires Create or Load to have run first. FileMode.Create overwrites any existing save with
	/// the same name.
	/// </summary>
	public static void Save()
	{
		String saveFile = _character.name + ".char";
		Stream stream = File.Open(saveFile, FileMode.Create);

		BinaryFormatter bf = new BinaryFormatter ();

		// Loading a save between assemblies (e.g. different versions)
		// ref: http://stackoverflow.com/questions/1408230/net-binaryserialize-across-applications
		bf.Binder = new VersionDeserializationBinder(); 

		bf.Serialize(stream, _character._data);
		stream.Close ();
	}
	#endregion
	
#region Private Static Methods
	private static bool IsValid(string name)
	{
		return false;
	}
#endregion

	/// <summary>
	/// Clamps the level to 1..MAX_LEVEL and resets XP and HP to that level's base values. For
	/// example, SetLevel(2) gives 300 XP and 115 HP.
	/// </summary>
	public void SetLevel(int level)
	{
		_data.level = Mathf.Min(level, MAX_LEVEL);
		_data.level = Mathf.Max(_data.level, 1);
		_data.xp    = LEVEL_XP[_data.level-1];
		_data.hp    = LEVEL_HP[_data.level-1];
	}
	
	// Data structure that is serializable to a save file
	[Serializable]
	private class Data : ISerializable
	{
		public Data()
		{
		}
		
		/// <summary>
		/// Key names must match GetObjectData exactly, or existing saves fail to load.
		/// </summary>
		public Data(SerializationInfo info, StreamingContext ctxt)
		{
			name      = (String)info.GetValue("name",      typeof(string));
			level     = (int)   info.GetValue("level",     typeof(int));
			xp        = (int)   info.GetValue("xp",        typeof(int));
			hp        = (double)info.GetValue("hp",        typeof(double));
			resources = (int)   info.GetValue("resources", typeof(int));
		}
		
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("name",      name);
			info.AddValue("level",     level);
			info.AddValue("xp",        xp);
			info.AddValue("hp",        hp);
			info.AddValue("resources", resources);
		}
		
		// Data
		public String name;
		public int    level;
		public int    xp;
		public double hp;
		public int	  resources;
	}
}

// Required to serialize a Character instance across assemblies (i.e. different versions)
public sealed class VersionDeserializationBinder : SerializationBinder 
{
	/// <summary>
	/// Ignores the assembly named in the file and resolves the type in the running assembly, so
	/// saves from other builds still load. Only types nested in Character are accepted.
	/// </summary>
	public override Type BindToType(string assemblyName, string typeName)
	{
		if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName)) {
			Type typeToDeserialize = null;
			assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			
			// The following line of code returns the type.
			typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

			// Only the character save data may be read from a save file
			if (typeToDeserialize == null || typeToDeserialize.DeclaringType != typeof(Character)) {
				throw new SerializationException("Unexpected type in save file: " + typeName);
			}
			
			return typeToDeserialize;
		}
		return null;
	}  
}
