// Replacement for the Mad Level Manager library, with the members that the game calls: the level
// configuration (read from Levels.txt beside the program), loading levels by name and in group
// order, and the completed marks, kept in PlayerPrefs.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager {
	public static class MadLevel {
		public enum Type { Other, Level }

		public static string arguments;
		public static string currentLevelName;
		public static string currentGroupName;
		/// <summary>
		/// The configuration has no extensions, so there is never one to continue.
		/// </summary>
		public static bool hasExtension { get { return false; } }
		static MadLevelConfiguration configuration;

		public static MadLevelConfiguration activeConfiguration {
			get { return configuration ??= MadLevelConfiguration.Read (File.ReadLines (Path.Combine (AppContext.BaseDirectory, "Levels.txt"))); }
			set { configuration = value; }
		}

		public static bool CanContinue () { return hasExtension; }
		public static void Continue () { Debug.LogError ("No extension to continue"); }

		public static void LoadLevelByName (string levelName) {
			MadLevelConfiguration.Level level = activeConfiguration.FindLevelByName (levelName);
			if (level == null) {
				Debug.LogError ("Level not found: " + levelName);
				return;
			}
			currentLevelName = level.name;
			currentGroupName = activeConfiguration.groups.First (g => g.id == level.groupId).name;
			arguments = level.arguments;
			Application.LoadLevel (level.sceneName);
		}

		public static bool HasNextInGroup (Type type) { return NextInGroup (type) != null; }
		public static void LoadNextInGroup (Type type) { LoadLevelByName (NextInGroup (type).name); }

		static MadLevelConfiguration.Level NextInGroup (Type type) {
			MadLevelConfiguration.Level current = activeConfiguration.FindLevelByName (currentLevelName);
			return activeConfiguration.levels.Where (l => l.groupId == current.groupId && l.type == type && l.order > current.order).OrderBy (l => l.order).FirstOrDefault ();
		}
	}

	public class MadLevelConfiguration {
		public class Group {
			public int id;
			public string name;
		}

		public class Level {
			public string name, sceneName, arguments;
			public MadLevel.Type type;
			public int groupId, order;
		}

		public List<Group> groups = new List<Group> ();
		public List<Level> levels = new List<Level> ();

		/// <summary>
		/// One level a line, in order: group, name, type, scene and arguments, split by tabs. Lines
		/// starting with # are comments.
		/// </summary>
		public static MadLevelConfiguration Read (IEnumerable<string> lines) {
			MadLevelConfiguration config = new MadLevelConfiguration ();
			foreach (string[] f in lines.Where (l => !l.StartsWith ("#")).Select (l => l.Split ('\t'))) {
				Group group = config.FindGroupByName (f [0]);
				if (group == null)
					config.groups.Add (group = new Group { id = config.groups.Count, name = f [0] });
				config.levels.Add (new Level { groupId = group.id, name = f [1], type = Enum.Parse<MadLevel.Type> (f [2]), sceneName = f [3], arguments = f.ElementAtOrDefault (4) ?? "", order = config.levels.Count });
			}
			return config;
		}

		public Level FindLevelByName (string levelName) { return levels.Find (l => l.name == levelName); }
		public Group FindGroupByName (string groupName) { return groups.Find (g => g.name == groupName); }
	}

	public static class MadLevelProfile {
		public static void SetCompleted (string levelName, bool completed) {
			PlayerPrefs.SetInt (levelName + "_completed", completed ? 1 : 0);
		}
	}
}
