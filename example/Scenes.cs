// The example host's scene builder: it does the editor's part, wiring every public field that a
// script uses to an object with that component, and builds the lobby and game scenes in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the scene roots and parts that Program drives. Build fills them.
/// </summary>
public class Scenes
{
	public LobbyStage lobby;
	public GameStage game;
	public GameObject[] walls;
	public ProfileTexture profile;
	public CharAniSprite character;

	/// <summary>
	/// Overrides a field's declared type during wiring. If the field is declared as GameObject,
	/// Wire stores the made component's gameObject.
	/// </summary>
	static readonly Dictionary<string, Type> FieldType = new Dictionary<string, Type> { { "m_prefabInvenSkill", typeof(InvenSkill) } };
	/// <summary>
	/// Array lengths by field name. Any other array field gets three elements.
	/// </summary>
	static readonly Dictionary<string, int> ArrayLength = new Dictionary<string, int> { { "m_colliderList", 2 }, { "m_goTweenLobby", 2 }, { "m_goHitList", 2 }, { "m_goIconEnable", 1 }, { "m_goIconDisable", 1 } };

	/// <summary>
	/// An inactive root that Build creates. Make puts every m_prefab object under it.
	/// </summary>
	static GameObject prefabs;

	static GameObject NewObject(string name, Transform parent)
	{
		// Objects start inactive, so components added to them get no Awake or OnEnable until they
		// are activated.
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(parent);
		return go;
	}

	static Component Add(GameObject go, Type type)
	{
		// The abstract Collider2D and the bare Component type are swapped for concrete types that
		// AddComponent can create.
		if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
		if (type == typeof(Component)) type = typeof(Behaviour);
		// The generic AddComponent<T> is called through reflection because the type is known only
		// at run time.
		var c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		if (c is UILabel label) label.text = "{0}";
		// Every Ball gets the Ball tag, a Rigidbody2D and a CircleCollider2D, which the ball's
		// rigid field and Program's velocity handling rely on.
		if (typeof(Ball).IsAssignableFrom(type)) { go.tag = "Ball"; go.AddComponent<Rigidbody2D>(); go.AddComponent<CircleCollider2D>(); }
		return c;
	}

	static object Make(Type type, string name, GameObject owner, int depth)
	{
		// A prefab is an asset: shown itself, but held outside the live scene until instantiated.
		GameObject go = NewObject(name, name.StartsWith("m_prefab") ? prefabs.transform : owner.transform);
		if (name.IndexOf("parent", StringComparison.OrdinalIgnoreCase) >= 0) go.SetActive(true); // containers that the scripts fill stay shown
		if (type == typeof(GameObject)) return go;
		Component c = Add(go, type);
		// Nested wiring stops at depth 8, so a type whose fields lead back to itself cannot
		// recurse without end.
		if (c is MonoBehaviour && depth < 8) Wire(c, depth + 1);
		if (c is UITweener tween) tween.enabled = false; // tweens wait for the scripts to play them
		go.SetActive(true); // parts are shown; the scripts hide what they toggle
		return c;
	}

	/// <summary>Gives every null public field of c an object of its type, as a saved scene would.</summary>
	public static void Wire(Component c, int depth = 0)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Skips fields that are already set. Also skips fields declared in another assembly,
			// unless the component's own type declares them.
			if (f.GetValue(c) != null || f.DeclaringType.Assembly != typeof(Const).Assembly && f.DeclaringType != c.GetType()) continue;
			Type t = FieldType.TryGetValue(f.Name, out Type o) ? o : f.FieldType;
			if (t.IsArray && (t.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(t.GetElementType())))
			{
				// Elements are named after the field plus an index, for example m_goSkillSlotList0
				// to m_goSkillSlotList2.
				int n = ArrayLength.TryGetValue(f.Name, out int l) ? l : 3;
				Array a = Array.CreateInstance(t.GetElementType(), n);
				for (int i = 0; i < n; i++) a.SetValue(Make(t.GetElementType(), f.Name + i, c.gameObject, depth), i);
				f.SetValue(c, a);
			}
			else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
			{
				object v = Make(t, f.Name, c.gameObject, depth);
				f.SetValue(c, f.FieldType == typeof(GameObject) && FieldType.ContainsKey(f.Name) ? ((Component)v).gameObject : v);
			}
		}
		// Tagging the box collider and adding BlockBoxCollider lets Program.Hit send the box its
		// side of a contact.
		if (c is BlockBox box) { box.m_collider.gameObject.tag = "BlockBox"; box.m_collider.gameObject.AddComponent<BlockBoxCollider>(); }
		if (c is Ball ball)
		{
			foreach (var col in ball.m_colliderList) { col.gameObject.tag = "Ball"; col.gameObject.AddComponent<BallCollider>(); }
			ball.m_goColliderWithBlockBoxGuard.tag = "Ball";
		}
		if (c is StageButton button) button.m_selectedColor = new Color(1, 0.8f, 0);
		// The page containers get a UIGrid component.
		if (c is PageSkill skill) skill.m_parentInvenSkill.AddComponent<UIGrid>();
		if (c is PageChapter chapter) chapter.m_parentStageButton.AddComponent<UIGrid>();
		if (c is PageShop shop) shop.m_parentShopItem.AddComponent<UIGrid>();
	}

	/// <summary>
	/// Creates an inactive root, adds T and wires it. The caller activates it later.
	/// </summary>
	static T Root<T>(string name) where T : Component, new()
	{
		GameObject go = NewObject(name, null);
		T c = go.AddComponent<T>();
		Wire(c);
		return c;
	}

	static TweenAnimList Fade(GameObject go, float from, float to)
	{
		if (go.GetComponent<UIWidget>() == null) go.AddComponent<UISprite>(); // the screen cover that the tween fades
		TweenAlpha tween = go.AddComponent<TweenAlpha>();
		tween.from = from; tween.to = to; tween.duration = 0.3f; tween.enabled = false;
		return new TweenAnimList { tweenAlphaList = new[] { tween } };
	}

	/// <summary>Forgets the scene and every singleton, as a new start of the program does.</summary>
	public static void ResetAll()
	{
		Engine.Reset();
		foreach (Type t in typeof(Const).Assembly.GetTypes())
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			{
				// Only writable static singleton fields are cleared, so the next Inst access
				// creates a fresh instance. For CSVManager, that reloads every table.
				if ((f.Name == "m_inst" || f.Name == "m_instance" || f.Name == "m_Instance") && !f.IsInitOnly) f.SetValue(null, null);
			}
		}
	}

	public static Scenes Build()
	{
		var s = new Scenes();
		// Made before any Root, because Make parents prefab objects under it.
		prefabs = NewObject("Prefabs", null);
		GameObject cam = new GameObject("UICamera");
		UICamera.currentCamera = cam.AddComponent<Camera>();

		var fb = Root<FacebookManager>("FacebookManager");
		var fade = Root<FadeInOutManager>("FadeInOutManager");
		// The main fade tween opens from alpha 1 to 0. The lobby tweens open from 0 to 1.
		fade.m_goTween.tweenOpenAnim = Fade(fade.m_goTween.gameObject, 1, 0);
		fade.m_goTween.tweenCloseAnim = Fade(fade.m_goTween.gameObject, 0, 1);
		foreach (TweenController t in fade.m_goTweenLobby) { t.tweenOpenAnim = Fade(t.gameObject, 0, 1); t.tweenCloseAnim = Fade(t.gameObject, 1, 0); }

		s.game = Root<GameStage>("Game");
		var walls = new List<GameObject>();
		foreach (string tag in new[] { "WallLeft", "WallRight", "WallTop", "WallBottom" })
		{
			GameObject w = new GameObject(tag);
			w.tag = tag;
			w.AddComponent<BoxCollider2D>();
			w.transform.SetParent(s.game.transform);
			walls.Add(w);
		}
		s.walls = walls.ToArray();

		s.lobby = Root<LobbyStage>("Lobby");
		s.lobby.m_goGameScene = s.game.gameObject;
		// Pages move under the lobby scene, so hiding that scene hides every page button for
		// Shown's activeInHierarchy check.
		foreach (Component page in new Component[] { s.lobby.m_pageChapter, s.lobby.m_pageSkill, s.lobby.m_pageShop }) page.transform.SetParent(s.lobby.m_goLobbyScene.transform);
		s.lobby.m_goLobbyScene.SetActive(true);
		// Only the chapter page is left shown at start.
		s.lobby.m_pageSkill.gameObject.SetActive(false);
		s.lobby.m_pageShop.gameObject.SetActive(false);
		s.profile = (ProfileTexture)Make(typeof(ProfileTexture), "ProfileTexture", s.lobby.gameObject, 0);
		s.character = (CharAniSprite)Make(typeof(CharAniSprite), "CharAniSprite", s.lobby.gameObject, 0);
		// Each character child gets the sprite name 'char_run_' plus its index, and only child 0
		// stays shown.
		for (int i = 0; i < s.character.m_goChildren.Length; i++) { s.character.m_goChildren[i].spriteName = "char_run_" + i; s.character.m_goChildren[i].gameObject.SetActive(i == 0); }

		// These roots are activated last, after every field is wired.
		fb.gameObject.SetActive(true);
		fade.gameObject.SetActive(true);
		s.lobby.gameObject.SetActive(true);
		Engine.Step(1);
		return s;
	}
}
