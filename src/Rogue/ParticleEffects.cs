using Jaldalin.Gfx;
using Jaldalin.Utils;
using Rogue.Logic.Knowledge;

namespace Rogue
{
	/// <summary>
	/// Shows the particle prefabs of spells, scrolls, wands, blood and other effects on the map.
	/// Each effect is a prefab instantiated at the tile through the area's prefab spawner, with the
	/// hit sound of its kind. Spell visuals are built from a colour, an effect and a variation, as
	/// TcgParticles builds the cards' visuals.
	/// </summary>
	public static class ParticleEffects
	{
		/// <summary>
		/// Depth of the effects in front of the map, as TcgParticles uses.
		/// </summary>
		private const float Z_OFFSET = 0.27f;

		/// <summary>
		/// The colour of each spell school, indexed by SpellSchool (Celestial to Abyssal).
		/// </summary>
		private static readonly PrefabColor[] SCHOOL_COLORS = new PrefabColor[]
		{
			PrefabColor.Divine, PrefabColor.Elemental, PrefabColor.Blood, PrefabColor.Magic, PrefabColor.Health, PrefabColor.Death
		};

		/// <summary>
		/// One prefab for each colour, effect and variation, e.g. "rogue/prefabs/spells/FrostBlastEnlarged".
		/// </summary>
		public static string getPrefab(PrefabColor color, PrefabEffect effect, Variation variation)
		{
			return "rogue/prefabs/spells/" + color + effect + (variation != Variation.Default ? variation.ToString() : "");
		}

		/// <summary>
		/// A blasted or enlarged variation sounds as the second or third blast; otherwise the effect
		/// picks its own hit sound, and missiles and meteors hit as the first blast.
		/// </summary>
		public static Sound getPrefabSound(PrefabEffect effect, Variation variation)
		{
			if (variation == Variation.Blasted)
			{
				return Sound.SpellHitBlast2;
			}
			if (variation == Variation.Enlarged)
			{
				return Sound.SpellHitBlast3;
			}
			switch (effect)
			{
			case PrefabEffect.Buff1:
				return Sound.SpellHitBuff1;
			case PrefabEffect.Buff2:
				return Sound.SpellHitBuff2;
			case PrefabEffect.Burst:
				return Sound.SpellHitBurst;
			case PrefabEffect.Dispel:
				return Sound.SpellHitDispel;
			case PrefabEffect.Effect1:
			case PrefabEffect.Effect2:
				return Sound.SpellHitEffect;
			case PrefabEffect.Swirl:
				return Sound.SpellHitSwirl;
			default:
				return Sound.SpellHitBlast1;
			}
		}

		/// <summary>
		/// Shows the effect at the tile after delay ms. Muted when the caller plays a sound of its own
		/// or shows many effects at once.
		/// </summary>
		public static void showPrefab(int x, int y, long delay, PrefabColor color, PrefabEffect effect, Variation variation = Variation.Default, bool muted = false)
		{
			show(getPrefab(color, effect, variation), muted ? Sound.Undefined : getPrefabSound(effect, variation), x, y, delay);
		}

		/// <summary>
		/// A blast in the colour of the spell's school.
		/// </summary>
		public static void showSpellEffect(long spell, int x, int y, bool muted = false)
		{
			SpellSchool school = Spells.getSchool(spell);
			showPrefab(x, y, 0, school != SpellSchool.Undefined ? SCHOOL_COLORS[(int)school] : PrefabColor.Magic, PrefabEffect.Blast, Variation.Default, muted);
		}

		/// <summary>
		/// The scrolls that the card game also shows look the same here; the others show the
		/// arcane effect, which sounds as the card game's plain scrolls do.
		/// </summary>
		public static void showScrollEffect(long scroll, int x, int y, long delay = 0)
		{
			switch (scroll)
			{
			case Scrolls.BANISHMENT:
				showPrefab(x, y, delay, PrefabColor.Blood, PrefabEffect.Burst);
				break;
			case Scrolls.DISPEL:
				showPrefab(x, y, delay, PrefabColor.Magic, PrefabEffect.Dispel, Variation.Blasted);
				break;
			case Scrolls.DISTRACTION:
				showPrefab(x, y, delay, PrefabColor.Arcane, PrefabEffect.Swirl);
				break;
			case Scrolls.GIMMIEDAT:
				showPrefab(x, y, delay, PrefabColor.Elemental, PrefabEffect.Effect1, Variation.Blasted);
				break;
			case Scrolls.KNOWLEDGE:
				showPrefab(x, y, delay, PrefabColor.Arcane, PrefabEffect.Buff1);
				break;
			case Scrolls.POLYMORPH:
				showPrefab(x, y, delay, PrefabColor.Disease, PrefabEffect.Buff2, Variation.Blasted);
				break;
			case Scrolls.SUMMONING:
				showPrefab(x, y, delay, PrefabColor.Blood, PrefabEffect.Swirl, Variation.Blasted);
				break;
			case Scrolls.TURNING:
				showPrefab(x, y, delay, PrefabColor.Divine, PrefabEffect.Burst);
				break;
			default:
				showPrefab(x, y, delay, PrefabColor.Arcane, PrefabEffect.Effect1);
				break;
			}
		}

		/// <summary>
		/// Baffling looks as its card does; the other wands that call this show the magic effect,
		/// which sounds as the card game's plain wands do.
		/// </summary>
		public static void showWandEffect(long wand, int x, int y, long delay)
		{
			if (wand == Wands.BAFFLING)
			{
				showPrefab(x, y, delay, PrefabColor.Divine, PrefabEffect.Effect2, Variation.Blasted);
			}
			else
			{
				showPrefab(x, y, delay, PrefabColor.Magic, PrefabEffect.Effect1);
			}
		}

		/// <summary>
		/// An amulet shows the spell it is imbued with.
		/// </summary>
		public static void showAmuletEffect(long amulet, int x, int y)
		{
			showSpellEffect(Amulets.getImbuedSpell(amulet), x, y);
		}

		/// <summary>
		/// Shapeshifting: a swirl in the colour of the bestial school.
		/// </summary>
		public static void showTalentEffect(long talent, int x, int y)
		{
			showPrefab(x, y, 0, SCHOOL_COLORS[(int)SpellSchool.Bestial], PrefabEffect.Swirl);
		}

		/// <summary>
		/// A refilled potion or a blessed rune shines.
		/// </summary>
		public static void showRefillEffect(int x, int y, long delay = 0)
		{
			showPrefab(x, y, delay, PrefabColor.Divine, PrefabEffect.Buff1);
		}

		/// <summary>
		/// The smoke of a failed spell, with the miscast sound.
		/// </summary>
		public static void showMiscastEffect(int x, int y, long delay = 0)
		{
			show("rogue/prefabs/spells/miscast", Sound.SpellMiscast, x, y, delay);
		}

		/// <summary>
		/// The slash over a melee target, one of the two slash prefabs that the card game also uses;
		/// the attack plays its own sound.
		/// </summary>
		public static void showMeleeAttack(int x, int y)
		{
			show("rogue/prefabs/slashes/meleeAttack" + RNG.random(2), Sound.Undefined, x, y, 0);
		}

		public static void showBloodSpatter(int x, int y)
		{
			show("rogue/prefabs/spatters/bloodSpatter" + RNG.random(8), Sound.Undefined, x, y, 0);
		}

		public static void showBloodSplash(int x, int y)
		{
			show("rogue/prefabs/spatters/bloodSplash", Sound.Undefined, x, y, 0);
		}

		/// <summary>
		/// Spawns now, or from a one-tick timer of the sequencer after delay ms.
		/// </summary>
		private static void show(string prefab, Sound sound, int x, int y, long delay)
		{
			if (delay > 0)
			{
				AnimObject.gfx.addTimer(new Timer(new DelayedEffect(prefab, sound, x, y), delay));
			}
			else
			{
				spawn(prefab, sound, x, y);
			}
		}

		/// <summary>
		/// Moves the area's prefab spawner to the tile and instantiates the prefab where it stands.
		/// Sound.Undefined plays nothing.
		/// </summary>
		private static void spawn(string prefab, Sound sound, int x, int y)
		{
			Singletons.areaAnim.movePrefabSpawnerTo(x, y);
			Singletons.client.instantiate(prefab, Singletons.areaAnim.getPrefabSpawner().getGameObject().transform.position, Z_OFFSET);
			SoundDefines.playSound(sound);
		}

		private class DelayedEffect : TimerListener
		{
			private string prefab;
			private Sound sound;
			private int x, y;

			public DelayedEffect(string prefab, Sound sound, int x, int y)
			{
				this.prefab = prefab;
				this.sound = sound;
				this.x = x;
				this.y = y;
			}

			public void handleTimerEvent(TimerEvent e)
			{
				if (e.getID() == TimerEvent.TIMER_TICKED)
				{
					spawn(prefab, sound, x, y);
				}
			}
		}
	}
}
