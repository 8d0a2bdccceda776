/*
 * Holds the folder prefixes for the project's prefabs, tables, UI, icons and background music as
 * shared string fields.
 */
using UnityEngine;

public static class ResourcePath {
	/// <summary>
	/// Each path ends with a slash, so a file name can be appended directly: PATH_RESOURCE_BULLET +
	/// "x" gives "Prefab/Bullet/x".
	/// </summary>
	public static string PATH_RESOURCE_CHARACTER_BASE = "Prefab/Character/Hero/Base/";
	public static string PATH_RESOURCE_CHARACTER_HAIR = "Prefab/Character/Hero/Hair/";
	public static string PATH_RESOURCE_CHARACTER_BACK = "Prefab/Character/Hero/Back/";
	public static string PATH_RESOURCE_CHARACTER_HEAD = "Prefab/Character/Hero/Head/";
	public static string PATH_RESOURCE_CHARACTER_SHIELD = "Prefab/Character/Hero/Shield/";
	public static string PATH_RESOURCE_CHARACTER_WEAPON = "Prefab/Character/Hero/Weapon/";
	public static string PATH_RESOURCE_CHARACTER_ETC = "Prefab/Character/ETC/";
	public static string PATH_RESOURCE_BULLET = "Prefab/Bullet/";
	/// <summary>
	/// This is the parent folder of the six hero part folders above, so they sit inside it.
	/// </summary>
	public static string PATH_RESOURCE_HERO = "Prefab/Character/Hero/";
	public static string PATH_RESOURCE_MONSTER = "Prefab/Character/Monster/";
	public static string PATH_RESOURCE_ETC = "Prefab/ETC/";
	public static string PATH_RESOURCE_NPC = "Prefab/Character/NPC/";
	public static string PATH_RESOURCE_TABLE = "Table/";
	public static string PATH_RESOURCE_PARTICLE = "Prefab/Effect/";
	public static string PATH_RESOURCE_UI = "UI/Controller/";
	public static string PATH_RESOURCE_UI_CHARACTERUI = "UI/CharacterUI/";
	public static string PATH_RESOURCE_UI_WINDOW = "UI/Window/";
	public static string PATH_RESOURCE_UI_ITEM = "UI/Item/";
	/// <summary>
	/// Skill icons and item icons share the same folder, so their file names must not collide.
	/// </summary>
	public static string PATH_RESOURCE_SKILL_ICON = "UI/Texture/Item/";
	public static string PATH_RESOURCE_ITEM_ICON = "UI/Texture/Item/";
	public static string PATH_RESOURCE_MONSTER_ICON = "UI/Texture/Monster/";
	public static string PATH_RESOURCE_SOUND_BGM_INTRO = "Sound/BGM/Intro/";
	public static string PATH_RESOURCE_SOUND_BGM_LOBBY = "Sound/BGM/Lobby/";
	/// <summary>
	/// These fields are not readonly, so any code can reassign a prefix at runtime.
	/// </summary>
	public static string PATH_RESOURCE_SOUND_BGM_BATTLE = "Sound/BGM/Battle/";

}
