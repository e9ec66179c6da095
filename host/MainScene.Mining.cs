using System;
using System.Collections.Generic;
using System.Linq;
using SplatterSystem;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

// Mining and pickaxes: the pickaxe models with their power, the crit effect, the store's pickaxe
// tab and the inventory's pickaxe tab.
public static partial class MainScene
{
	// The pickaxes' own power effects, as their models carry them, with the fields and children the
	// scene gives them (engine-typed ones are blank children already).
	static readonly Dictionary<Pickaxe, Action<GameObject>> PowerEffects = new Dictionary<Pickaxe, Action<GameObject>>
	{
		{ Pickaxe.Lightning, Effect<LightningPickaxeScript>() },
		{ Pickaxe.Torch, Effect<TorchPickaxeScript>(t => Field<ParticleSystem>(t, "TorchFire").gameObject.AddComponent<Renderer>()) },
		{ Pickaxe.MagicWand, Effect<MagicWandScript>(w =>
		{
			w.GemRotationScript = Child<RotateOverTime>(w, "Gem");
			w.PowerWeights = new[] { "Power1", "Power2", "Power3" }.Select(n => new MagicWandScript.MagicWandPowerWeights { PowerGameObject = Hidden(w.transform, n), Weight = 1 }).ToArray();
		}) },
		{ Pickaxe.Time, Effect<TimePickaxeScript>(t => t.TimeScaleToUse = 0.5f) },
		{ Pickaxe.XmasTree, Effect<XmasTreePickaxeScript>(x =>
		{
			x.XmasTreeIntro = new AnimationClip { name = "XmasTreeIntro" };
			x.XmasTreeOutro = new AnimationClip { name = "XmasTreeOutro" };
			x.XmasTreePapaKlawzFall = new AnimationClip { name = "XmasTreePapaKlawzFall" };
			x.XmasHitColorsToUse = new[] { Color.red, Color.white };
		}) },
		{ Pickaxe.MythicHammer, Effect<MythicHammerScript>(h =>
		{
			SetField(h, "pickaxePowerPosition", 1.5f);
			SetField(h, "dummyPickaxePosition", -1.5f);
			SetField(h, "timePickaxePowerPosition", 1f);
			SetField(h, "HitEffects", new[] { Resources.Load<AudioClip>("Audio/MythicHit") });
		}) },
		{ Pickaxe.PaintBrush, Effect<PaintbrushScript>(p =>
		{
			Field<GameObject>(p, "splatterMeshSystem").AddComponent<MeshSplatterManager>();
			// A colour for each of the nine glow levels.
			SetField(p, "colorLevels", Enumerable.Range(0, 9).Select(i => Color.HSVToRGB(i / 9f, 1f, 1f)).ToArray());
			SetField(p, "splatEffects", new[] { Resources.Load<AudioClip>("Audio/Splat") });
			SetField(p, "magicPaintHits", new[] { Resources.Load<AudioClip>("Audio/MagicPaintHit") });
		}) },
		{ Pickaxe.Leaf, Effect<LeafPickaxeScript>(l => l.LeafMobCountToSpawn = 5) },
		{ Pickaxe.Molten, Effect<MoltenPickaxeScript>(m => m.SpikeGameObject = Array.ConvertAll(new int[3], i => Hidden(m.transform, "Spike"))) },
		{ Pickaxe.Trident, Effect<TridentPickaxeEffect>() },
		{ Pickaxe.Yogg, Effect<YoggPickaxeScript>() },
		{ Pickaxe.Unstable, Effect<UnstablePickaxeScript>() },
		{ Pickaxe.Asteroid, Effect<AsteroidPickaxeScript>(a => { SetField(a, "AsteroidToSpawn", 5); SetField(a, "DelayBetweenAsteroidInSeconds", 0.5f); }) },
		{ Pickaxe.Laser, Effect<MainLaserPickaxeScript>(ConfigureLaser) },
		{ Pickaxe.Fire, Effect<PickaxePowerFireCamera>(f => SetField(f, "delayStartSeconds", 1f)) },
		{ Pickaxe.Creep, Effect<PickaxePowerBlockExplosionScript>(e =>
		{
			SetField(e, "BlocksToExplode", 10);
			SetField(e, "secondsToWaitBeforeExplosion", 1f);
			SetField(e, "PowerState", PickaxePowerController.PowerState.Active);
		}) },
		{ Pickaxe.BlackAndWhite, Effect<BWPickaxeEffect>() },
		{ Pickaxe.Alien, Effect<AlienPickaxeEffectScript>() },
	};

	static Action<GameObject> Effect<T>(Action<T> setup = null) where T : Component => model => Engine.AddComponent(model, setup ?? (_ => { }));

	// A hidden child object of parent named name (an effect shown while the power runs).
	static GameObject Hidden(Transform parent, string name)
	{
		GameObject o = Child(parent, name);
		o.SetActive(false);
		return o;
	}

	// The laser pickaxe's beams (a prefab it makes its own copy of): the main beam, whose end follows
	// the aim, and the two the power adds; and the beams' start and end anchors on the model.
	static void ConfigureLaser(MainLaserPickaxeScript l)
	{
		l.LaserPrefab = Prefab("Model/Pickaxes/Effects/LaserPickaxe/Lasers");
		GameObject main = Child(l.LaserPrefab.transform, "MainLaser");
		Transform end = Child(main.transform, "endPosmainLaser").transform;
		Engine.AddComponent<baseLaserScript>(main, b => SetField(b, "endPos", end));
		Engine.AddComponent<baseLaserScript>(Child(l.LaserPrefab.transform, "SecondaryLaser"), b => b.currentLaserType = baseLaserScript.LaserType.Secondary);
		Engine.AddComponent<baseLaserScript>(Child(l.LaserPrefab.transform, "TertiaryLaser"), b => b.currentLaserType = baseLaserScript.LaserType.Tertiary);
		foreach (string side in new[] { "center", "left", "right" })
		{
			SetField(l, side + "LaserStartPosObject", new[] { Child(l.transform, side + "LaserStartPos") });
			SetField(l, side + "LaserEndPosObject", new[] { Child(l.transform, side + "LaserEndPos") });
		}
	}

	static partial void BuildMining()
	{
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
		{
			GameObject model = Prefab("Model/Pickaxes/" + pick + "Pickaxe");
			Engine.AddComponent<PickaxePowerObjectScript>(model, p => SetField(p, "DurationInSeconds", PickaxePowerController.DEFAULT_BASE_DURATION));
			// Every pickaxe burns while its power is active; some have an effect of their own.
			Engine.AddComponent<PickaxePowerParticleScript>(model, p =>
			{
				Field<GameObject>(p, "particleSystemParent").AddComponent<ParticleSystem>();
				SetField(p, "StateTrigger", new[] { PickaxePowerController.PowerState.Active });
			});
			if (PowerEffects.TryGetValue(pick, out Action<GameObject> effect)) effect(model);
		}
		Prefab("Model/Pickaxes/Effects/TimePickaxe/ClockIcon", typeof(TimePickaxeClockIconScript));
		// The crit effect, also the jungle's ocelot: crits while it lives.
		Prefab("Prefabs/Abilities/CritParticleEffect", typeof(CritParticleEffectScript));

		GameObject store = Tab("StoreScreen", 0);
		Engine.AddComponent<UIPickaxeStoreTab>(store, t =>
		{
			t.layout = Child<VerticalLayoutGroup>(t, "layout");
			t.itemTemplate = Prefab("UI/UIPickaxeStoreRow");
			Engine.AddComponent<UIPickaxeStoreRow>(t.itemTemplate, r => r.nameTextLoc = r.nameText.gameObject.AddComponent<I2.Loc.Localize>());
		});

		GameObject inventory = Tab("InventoryMenu", 0);
		inventory.AddComponent<UIPickaxeInventoryTab>();
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
			Engine.AddComponent<UIPickaxeInventoryItem>(Child(inventory.transform, pick.ToString()), i => i.pickaxe = pick);
	}
}
