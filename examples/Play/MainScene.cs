/*
 * Builds the whole main scene from code with reflection. Roots are created inactive, the UI root
 * gets one hidden panel per public GameObject or MonoBehaviour field of UI, and the splash is
 * added. Each queued component then has its null serialized fields filled with panels, new
 * children or plain objects, and the objects no field names are placed. Only at the end are the
 * roots activated, so components wake with their references already set. The static ui field holds
 * the UI component for the whole build; Make, FindPanel and PlaceUnnamed all read it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the main scene as the engine would load it: the managers, the UI root with its panels and
/// the objects their fields name, and the splash.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// Make leaves a field null at this depth, so types that refer to each other cannot nest
	/// forever; top-level components are filled at depth 0.
	/// </summary>
	private const int MaxDepth = 5;

	private static readonly Type[] managers = new Type[]
	{
		typeof(GSApp), typeof(Quality), typeof(AdMobFENNEREL), typeof(GSInappAndroid), typeof(InterAdCheck),
		typeof(GMGButtonCheck), typeof(GMGLinkCheck), typeof(GarredexAds), typeof(GarredexAdsManager),
		typeof(FullScreenAds)
	};

	/// <summary>
	/// Set at the start of Build and cleared at its end, so the helpers that read it only work
	/// during a build.
	/// </summary>
	private static UI ui;

	public static void Build()
	{
		List<GameObject> roots = new List<GameObject>();
		GameObject camera = NewRoot("Main Camera", roots);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		List<Component> filling = new List<Component>();
		foreach (Type type in managers)
			filling.Add(NewRoot(type.Name, roots).AddComponent(type));

		GameObject root = NewRoot("UI", roots);
		ui = root.AddComponent<UI>();
		filling.Add(ui);
		// This loop must run before any Fill, because FindPanel answers panel-typed fields from
		// the values set here.
		foreach (FieldInfo field in PanelFields())
		{
			GameObject panel = NewChild(root, field.Name);
			panel.SetActive(false);
			// A GameObject field takes the panel itself; any other field gets a new component of
			// exactly its type, which is also queued for filling.
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(ui, panel);
			}
			else
			{
				Component component = panel.AddComponent(field.FieldType);
				field.SetValue(ui, component);
				filling.Add(component);
			}
			panel.AddComponent<UIPanel>();
		}
		filling.Add(NewChild(root, "splash").AddComponent<UIViberLogo>());

		// Each component is its own owner, so the children Fill creates go under that component's
		// object.
		foreach (Component component in filling)
			Fill(component, component.gameObject, 0);
		// Runs after filling because it uses the options, info and menu panels and the menu's
		// GMGButton, which Fill creates.
		PlaceUnnamed();
		ui = null;
		// The Unity truth test skips roots that no longer exist, for instance ones destroyed by an
		// Awake run when an earlier root was activated.
		foreach (GameObject go in roots)
		{
			if (go)
				go.SetActive(true);
		}
	}

	/// <summary>
	/// The objects that no field names: the options' toggles, the info screen's link, the menu's
	/// tips and its upgrade shortcut; the links button's message.
	/// </summary>
	private static void PlaceUnnamed()
	{
		// Each toggle is named after its option, shows "toggleOn" or "toggleOff", and sends
		// OnToggleChange when clicked; the tips below each get a glow child at 0.6 alpha.
		foreach (UserPrefs.Options option in Enum.GetValues(typeof(UserPrefs.Options)))
		{
			UIToggleButton toggle = NewChild(ui.options.gameObject, option.ToString()).AddComponent<UIToggleButton>();
			toggle.Option = option;
			toggle.Sprite = toggle.gameObject.AddComponent<UISlicedSprite>();
			toggle.SpriteNameTrue = "toggleOn";
			toggle.SpriteNameFalse = "toggleOff";
			toggle.gameObject.AddComponent<UIButtonMessage>().functionName = "OnToggleChange";
		}
		NewChild(ui.info.gameObject, "url").AddComponent<UIUrl>().url = "http://games.example/";
		NewChild(ui.menu.gameObject, "upgradeItem").AddComponent<UpgradeItem>();
		UIButtonMessage gmg = ui.menu.GMGButton.gameObject.AddComponent<UIButtonMessage>();
		gmg.target = ui.menu.gameObject;
		gmg.functionName = "GMGOpen";
		foreach (UIThreeSec.ShowCondition condition in new UIThreeSec.ShowCondition[] { UIThreeSec.ShowCondition.facebookTip, UIThreeSec.ShowCondition.gameServiceTip, UIThreeSec.ShowCondition.moneyTip })
		{
			GameObject tip = NewChild(ui.menu.gameObject, condition.ToString());
			UIThreeSec three = tip.AddComponent<UIThreeSec>();
			three.showCondition = condition;
			three.glow = NewChild(tip, "glow").AddComponent<UISprite>();
			three.glow.alpha = 0.6f;
		}
	}

	/// <summary>
	/// Build and FindPanel share this list, and its field order decides which panel FindPanel falls
	/// back to.
	/// </summary>
	private static List<FieldInfo> PanelFields()
	{
		List<FieldInfo> fields = new List<FieldInfo>();
		foreach (FieldInfo field in typeof(UI).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(GameObject) || typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
				fields.Add(field);
		}
		return fields;
	}

	private static GameObject NewRoot(string name, List<GameObject> roots)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	private static GameObject NewChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Fills the null serialized Object fields of one of the game's objects (a component or a
	/// [Serializable] plain object) whose children go under owner.
	/// </summary>
	private static void Fill(object target, GameObject owner, int depth)
	{
		// Walks the class and its bases only while they sit in UI's assembly, so engine base
		// classes are untouched; DeclaredOnly reads each field once, at its own level.
		for (Type type = target.GetType(); type != null && type.Assembly == typeof(UI).Assembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				// Fields that already hold a value, such as the panels Build set, are kept.
				if (!IsSerialized(field) || field.GetValue(target) != null)
					continue;
				Type fieldType = field.FieldType;
				object value = null;
				// A field "icons" of a component array type gets three children, "icons0" to
				// "icons2". Fields of other types, including strings and arrays of other elements,
				// stay null.
				if (fieldType.IsArray && IsSceneObject(fieldType.GetElementType()))
				{
					Array array = Array.CreateInstance(fieldType.GetElementType(), 3);
					for (int i = 0; i < 3; i++)
						array.SetValue(Make(fieldType.GetElementType(), field.Name + i, owner, depth), i);
					value = array;
				}
				else if (typeof(Object).IsAssignableFrom(fieldType))
				{
					value = Make(fieldType, field.Name, owner, depth);
				}
				else if (IsPlainHolder(fieldType))
				{
					// Filled with the same owner and depth, so its objects become children of the
					// same owner.
					value = Activator.CreateInstance(fieldType);
					Fill(value, owner, depth);
				}
				if (value != null)
					field.SetValue(target, value);
			}
		}
	}

	/// <summary>
	/// Counts a field that is public or marked SerializeField, unless it is readonly or marked
	/// NonSerialized or HideInInspector.
	/// </summary>
	private static bool IsSerialized(FieldInfo field)
	{
		if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.IsDefined(typeof(HideInInspector), false))
			return false;
		return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
	}

	private static bool IsSceneObject(Type type)
	{
		return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
	}

	/// <summary>
	/// Worth creating only if it is a serializable class other than string, has a parameterless
	/// constructor, and has a public Object-typed field.
	/// </summary>
	private static bool IsPlainHolder(Type type)
	{
		if (!type.IsClass || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute), false) || type.GetConstructor(Type.EmptyTypes) == null)
			return false;
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (typeof(Object).IsAssignableFrom(field.FieldType))
				return true;
		}
		return false;
	}

	/// <summary>
	/// The object a field of this type and name points at: a panel, the menu, or a new child of owner.
	/// </summary>
	private static Object Make(Type type, string name, GameObject owner, int depth)
	{
		// Checks run in order: "back" or "Back" GameObject fields, then panels, then non-scene
		// types, then the depth limit, then a new child.
		if (type == typeof(GameObject) && (name == "back" || name == "Back"))
			return ui.menu.gameObject;
		Object panel = FindPanel(type, name);
		if (panel != null)
			return panel;
		// Non-scene Object types are built with their parameterless constructor; abstract types,
		// ScriptableObjects and types without one give null.
		if (!IsSceneObject(type))
		{
			if (type.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
				return null;
			return (Object)Activator.CreateInstance(type);
		}
		// The limit applies only to new children; panels and the menu are returned at any depth.
		if (depth >= MaxDepth)
			return null;
		GameObject child = NewChild(owner, name);
		// Children named "item" or ending in "Source" start inactive. Image buttons also get a
		// UIButtonTrigger, and link items a UIButton.
		if (name == "item" || name.EndsWith("Source"))
			child.SetActive(false);
		if (type == typeof(GameObject))
			return child;
		if (type == typeof(Transform))
			return child.transform;
		Component component = child.AddComponent(type);
		if (type == typeof(UIImageButton))
			child.AddComponent<UIButtonTrigger>();
		if (type == typeof(UILinkItem))
			child.AddComponent<UIButton>();
		// Filled one level deeper. A component made at depth 4 fills at depth 5, where Make
		// refuses new children.
		Fill(component, child, depth + 1);
		return component;
	}

	private static Object FindPanel(Type type, string name)
	{
		if (type == typeof(GameObject))
			return null;
		Object found = null;
		foreach (FieldInfo field in PanelFields())
		{
			if (field.FieldType != type)
				continue;
			// Keeps the first field of exactly this type unless a later one matches the name,
			// ignoring case. With panels "shop" and "bikeShop", a field "BikeShop" gets bikeShop
			// and "other" gets shop.
			if (found == null || string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase))
				found = (Object)field.GetValue(ui);
		}
		return found;
	}
}
