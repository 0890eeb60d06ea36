/*
 * Turns played cards, melee attacks and hits into particle prefabs and sound cues. showCardEffect
 * is the entry point for cards. A switch on CardID sends each card to a sound-only call, to
 * showAttack for a melee slash, or to the public showPrefab, which gets a prefab and its sound
 * from ParticleEffects by color, effect and variation. Every prefab is spawned with
 * Singletons.client.instantiate at the AnimObject's transform position using the shared Z_OFFSET,
 * and a null AnimObject skips the spawn. showBloodSpatter and showBloodSplash reuse the private
 * string overload of showPrefab and play no sound.
 */
using Jaldalin.Utils;
using Rogue;
using Jaldalin.Gfx;

namespace Tcg
{
	/// <summary>
	/// Holds only static helpers and the Z_OFFSET constant, which every instantiate call in the
	/// class passes. No other state is shared, so the methods can be called in any order.
	/// </summary>
	public static class TcgParticles
	{
		//-----------------------------------------------------------------------
		// PRIVATE
		//-----------------------------------------------------------------------

		const float Z_OFFSET = 0.27f;
		
		//-----------------------------------------------------------------------
		static void showAttack(AnimObject anim)
		{
			// Only the prefab depends on anim. The sound below sits outside this if, so a null
			// anim still plays the miss sound but spawns no slash. The value from RNG.random(2) is
			// turned into a string and appended to the path to pick one of the numbered
			// meleeAttack prefabs.
			if(anim != null)
				Singletons.client.instantiate(
					"rogue/prefabs/slashes/meleeAttack" + RNG.random(2).ToString(),
					anim.getGameObject().transform.position, Z_OFFSET, 2);
			// Every caller of showAttack hears MeleeMiss, whatever the card, because this method
			// picks no per-card sound.
			SoundDefines.playSound(Sound.MeleeMiss);
		}
		//-----------------------------------------------------------------------
		static void showPrefab(AnimObject anim, string prefab)
		{
			// This string overload takes a ready-made resource path. It plays no sound, unlike the
			// public overload, and does nothing when anim is null. Being private, it is reached
			// only from the blood helpers at the end of the class.
			if(anim != null)
				Singletons.client.instantiate(
					prefab, anim.getGameObject().transform.position, Z_OFFSET, 2);
		}
		//-----------------------------------------------------------------------
		// PUBLIC
		//-----------------------------------------------------------------------
		public static void showPrefab(AnimObject anim, PrefabColor color,
			PrefabEffect effect, Variation variation = Variation.Default)
		{
			// Returning here also skips both sounds below. So, unlike a card routed to showAttack,
			// a card routed to this overload is completely silent when anim is null.
			if(anim == null)
				return;
			// ParticleEffects.getPrefab turns the color, effect and variation into the prefab to
			// spawn. When a case passes only two arguments, variation defaults to Default. For
			// example, TurnUndead resolves (Divine, Blast, Default).
			Singletons.client.instantiate(
				ParticleEffects.getPrefab(color, effect, variation),
				anim.getGameObject().transform.position, Z_OFFSET, 2);
			// This impact sound depends on the effect alone. Blast gives SpellHitBlast1, and every
			// other effect, such as Dispel, Buff2, Effect1, Effect2, Burst or Swirl, gives
			// SpellHitSwirl. For FlamingOrb, which passes (Fire, Blast), this plays
			// SpellHitBlast1.
			SoundDefines.playSound(effect == PrefabEffect.Blast ? Sound.SpellHitBlast1 : Sound.SpellHitSwirl);
			// A second sound from ParticleEffects.getPrefabSound plays on top of the one above, so
			// each call here layers two sounds. Color takes no part in this lookup; only effect
			// and variation do.
			SoundDefines.playSound(ParticleEffects.getPrefabSound(effect, variation));
		}
		//-----------------------------------------------------------------------
		public static void showCardEffect(CardID id, AnimObject anim)
		{
			// There is no default branch, so a CardID not listed here produces neither prefab nor
			// sound. Cases are grouped by card family, and each Plus card maps to the same call as
			// its base card, so a new card pair needs matching branches. Only showAttack and
			// showPrefab use anim; branches that only call playSound ignore it.
			switch(id)
			{
				//-----------------------------:
				case CardID.CurseOfAgony:
				case CardID.CurseOfEnvy:
				case CardID.CurseOfGluttony:
				case CardID.CurseOfGreed:
				case CardID.CurseOfHunger:
				case CardID.CurseOfLust:
				case CardID.CurseOfPride:
				case CardID.CurseOfSloth:
				case CardID.CurseOfThirst:
				case CardID.CurseOfWrath:
				case CardID.BlindingPoison:
				case CardID.CharmingPoison:
				case CardID.ConfusingPoison:
				case CardID.DeadlyPoison:
				case CardID.DeafeningPoison:
				case CardID.DrainingPoison:
				case CardID.LeechingPoison:
				case CardID.ParalyticPoison:
				case CardID.SilencingPoison:
				case CardID.SleepingPoison:
				case CardID.SlowingPoison:
				case CardID.AchingMuscle:
				case CardID.BloodyFlux:
				case CardID.BonePlague:
				case CardID.BurningLung:
				case CardID.DungeonFever:
				case CardID.ItchingGroin:
				case CardID.PutridBreath:
				case CardID.SwollenJoint:
				case CardID.RottingFlesh:
				case CardID.Burn:
				case CardID.Chill:
				case CardID.Deform:
				case CardID.Fear:
				case CardID.Enfeeble:
				case CardID.Shock:
				case CardID.Sleep:
				case CardID.Stun:
				case CardID.Swell:
				case CardID.Weaken:
				case CardID.Wound:
					// The curse, poison, disease and status cards above all share this one
					// LootScroll sound and spawn nothing.
					SoundDefines.playSound(Sound.LootScroll);
					break;
				//--------------------------:
				case CardID.Hack:
				case CardID.Slash:
				case CardID.Smash:
				case CardID.Swing:
				case CardID.Shoot:
				case CardID.Stab:
				case CardID.Chop:
				case CardID.Crush:
				case CardID.Mangle:
				case CardID.Pierce:
				case CardID.Snipe:
					// Basic weapon cards reuse the melee slash prefab and miss sound. Because
					// showAttack plays its sound even without an anim, these cards are never
					// silent.
					showAttack(anim);
					break;
				//:-----------------------:
				case CardID.Hide:
					// Hide plays Invisible through the overload that also takes Singletons.player,
					// as do the skill and drink cases further down.
					SoundDefines.playSound(Sound.Invisible, Singletons.player);
					break;
				//:-----------------------:
				case CardID.Block:
				case CardID.Dodge:
				case CardID.Parry:
					// Block, Dodge and Parry share the SwapWeapons sound and spawn no prefab.
					SoundDefines.playSound(Sound.SwapWeapons);
					break;
				//:-----------------------:
				case CardID.Hold:
					// Hold, Fend, Guard and Defend each have their own case, but all four play
					// EquipItem, so none of them sounds different from the others.
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.Fend:
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.Guard:
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.Defend:
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.Entrap:
					// Entrap and EntrapPlus are the only cards that use DisarmSpikeTrap.
					SoundDefines.playSound(Sound.DisarmSpikeTrap);
					break;
				//--------------------------:
				case CardID.HackPlus:
				case CardID.SlashPlus:
				case CardID.SmashPlus:
				case CardID.SwingPlus:
				case CardID.ShootPlus:
				case CardID.StabPlus:
				case CardID.ChopPlus:
				case CardID.CrushPlus:
				case CardID.ManglePlus:
				case CardID.PiercePlus:
				case CardID.SnipePlus:
					// The Plus weapon cards repeat the base weapon mapping exactly.
					showAttack(anim);
					break;
				//:-----------------------:
				case CardID.HidePlus:
					SoundDefines.playSound(Sound.Invisible, Singletons.player);
					break;
				//:-----------------------:
				case CardID.BlockPlus:
				// The Plus defensive cards keep the same SwapWeapons split as their base cards.
				case CardID.DodgePlus:
				case CardID.ParryPlus:
					SoundDefines.playSound(Sound.SwapWeapons);
					break;
				//:-----------------------:
				case CardID.HoldPlus:
					// HoldPlus, FendPlus, GuardPlus and DefendPlus also all play EquipItem.
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.FendPlus:
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.GuardPlus:
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.DefendPlus:
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//:-----------------------:
				case CardID.EntrapPlus:
					SoundDefines.playSound(Sound.DisarmSpikeTrap);
					break;
				//--------------------------:
				case CardID.AimedShot:
				case CardID.MultiShot:
				case CardID.QuickShot:
				case CardID.SteadyShot:
				case CardID.BladeFlurry:
				case CardID.DeadlyThrow:
				case CardID.HeroicCharge:
				case CardID.CrushingBlow:
				case CardID.KillingBlow:
				case CardID.SweepingBlow:
				case CardID.ShieldBash:
				case CardID.SilentMove:
					// Skill attacks, SilentMove included, use the same slash effect and miss sound
					// as the basic weapons.
					showAttack(anim);
					break;
				//:-----------------------:
				case CardID.FocusedCast:
				case CardID.SilentCast:
				case CardID.DarkVision:
				case CardID.DualWield:
				case CardID.KeenEye:
				case CardID.SixthSense:
				case CardID.StrongWill:
				case CardID.TrapMaster:
					// Passive skill cards play Levitated with Singletons.player and spawn no
					// prefab.
					SoundDefines.playSound(Sound.Levitated, Singletons.player);
					break;
				//--------------------------:
				case CardID.AimedShotPlus:
				case CardID.MultiShotPlus:
				case CardID.QuickShotPlus:
				case CardID.SteadyShotPlus:
				case CardID.BladeFlurryPlus:
				case CardID.DeadlyThrowPlus:
				case CardID.HeroicChargePlus:
				case CardID.CrushingBlowPlus:
				case CardID.KillingBlowPlus:
				case CardID.SweepingBlowPlus:
				case CardID.ShieldBashPlus:
				case CardID.SilentMovePlus:
					// The Plus skill attacks mirror the base skill attacks.
					showAttack(anim);
					break;

				//:-----------------------:
				case CardID.FocusedCastPlus:
				case CardID.SilentCastPlus:
				case CardID.DarkVisionPlus:
				case CardID.DualWieldPlus:
				case CardID.KeenEyePlus:
				case CardID.SixthSensePlus:
				case CardID.StrongWillPlus:
				case CardID.TrapMasterPlus:
					// The Plus passive skills mirror the base passives.
					SoundDefines.playSound(Sound.Levitated, Singletons.player);
					break;

				//--------------------------:
				//--------------------------:
				case CardID.CureDisease:
					// The cure cards only play SpellHitDispel. Unlike DispelMagic below, they
					// spawn no prefab.
					SoundDefines.playSound(Sound.SpellHitDispel);
					break;
				//:-----------------------:
				case CardID.CurePoison:
					SoundDefines.playSound(Sound.SpellHitDispel);
					break;
				//:-----------------------:
				case CardID.DispelMagic:
					// This passes Variation.Blasted, so both getPrefab and getPrefabSound resolve
					// the Blasted form of Magic Dispel. Because Dispel is not Blast, the first
					// sound played is SpellHitSwirl.
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Dispel,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.DivineGrace:
					// The Divine buff cards play only SpellHitBuff1.
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.DivineMight:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.DivineReach:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.HealingTouch:
					// HealingTouch uses SpellHitBlast1 and HealingWave below uses SpellHitBlast2;
					// neither spawns a prefab.
					SoundDefines.playSound(Sound.SpellHitBlast1);
					break;
				//:-----------------------:
				case CardID.HealingWave:
					SoundDefines.playSound(Sound.SpellHitBlast2);
					break;
				//:-----------------------:
				case CardID.RenewingTouch:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.TurnUndead:
					// TurnUndead uses Divine Blast with the default variation. It therefore plays
					// SpellHitBlast1 plus whatever getPrefabSound returns for (Blast, Default).
					showPrefab(anim, PrefabColor.Divine, PrefabEffect.Blast);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.AmplifyMagic:
					// AmplifyMagic is sound-only and ignores anim.
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ElectricOrb:
					// Each damaging orb card picks its own color with the Blast effect. EnlargeOrb
					// is the only orb card that is sound-only.
					showPrefab(anim, PrefabColor.Shock, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.EnlargeOrb:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.FlamingOrb:
					showPrefab(anim, PrefabColor.Fire, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.FrozenOrb:
					showPrefab(anim, PrefabColor.Frost, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.Illumination:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.MageArmour:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.MirrorImage:
					// MirrorImage plays SpellHitSwirl directly, the same sound the public
					// showPrefab plays for non-Blast effects, but it spawns nothing.
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//:-----------------------:
				case CardID.RemoveCurse:
					SoundDefines.playSound(Sound.SpellHitDispel);
					break;
				//:-----------------------:
				case CardID.Telekinesis:
					// Telekinesis uses the Elemental Effect1 prefab in its Blasted variation;
					// ScrollOfGimmiedat maps to the same triple.
					showPrefab(anim, PrefabColor.Elemental, PrefabEffect.Effect1,
						Variation.Blasted);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.BanishDaemon:
					// The daemon and soul cards mix the Blood, Death and Magic colors. PlaneShift
					// and SummonDaemon are sound-only.
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.BestowCurse:
					// Death Buff2 Blasted is used only by BestowCurse and its Plus card.
					showPrefab(anim, PrefabColor.Death, PrefabEffect.Buff2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.CaptureSoul:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Buff2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.DemonicVisage:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Effect2);
					break;
				//:-----------------------:
				case CardID.EnslaveDaemon:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Buff2);
					break;
				//:-----------------------:
				case CardID.PlaneShift:
					// PlaneShift plays SpellHitEffect and ignores anim.
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ReleaseSoul:
					// ReleaseSoul uses plain Magic Blast, the same triple as WandOfTorture.
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.SummonDaemon:
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//:-----------------------:
				case CardID.VenomousOrb:
					showPrefab(anim, PrefabColor.Poison, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.VirulentOrb:
					showPrefab(anim, PrefabColor.Disease, PrefabEffect.Blast);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.CureDiseasePlus:
					// From here the Plus spell cards mirror the base spells case by case.
					SoundDefines.playSound(Sound.SpellHitDispel);
					break;
				//:-----------------------:
				case CardID.CurePoisonPlus:
					SoundDefines.playSound(Sound.SpellHitDispel);
					break;
				//:-----------------------:
				case CardID.DispelMagicPlus:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Dispel,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.DivineGracePlus:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.DivineMightPlus:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.DivineReachPlus:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.HealingTouchPlus:
					SoundDefines.playSound(Sound.SpellHitBlast1);
					break;
				//:-----------------------:
				case CardID.HealingWavePlus:
					SoundDefines.playSound(Sound.SpellHitBlast2);
					break;
				//:-----------------------:
				case CardID.RenewingTouchPlus:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.TurnUndeadPlus:
					showPrefab(anim, PrefabColor.Divine, PrefabEffect.Blast);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.AmplifyMagicPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ElectricOrbPlus:
					showPrefab(anim, PrefabColor.Shock, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.EnlargeOrbPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.FlamingOrbPlus:
					showPrefab(anim, PrefabColor.Fire, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.FrozenOrbPlus:
					showPrefab(anim, PrefabColor.Frost, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.IlluminationPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.MageArmourPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.MirrorImagePlus:
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//:-----------------------:
				case CardID.RemoveCursePlus:
					SoundDefines.playSound(Sound.SpellHitDispel);
					break;
				//:-----------------------:
				case CardID.TelekinesisPlus:
					showPrefab(anim, PrefabColor.Elemental, PrefabEffect.Effect1,
						Variation.Blasted);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.BanishDaemonPlus:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.BestowCursePlus:
					showPrefab(anim, PrefabColor.Death, PrefabEffect.Buff2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.CaptureSoulPlus:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Buff2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.DemonicVisagePlus:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Effect2);
					break;
				//:-----------------------:
				case CardID.EnslaveDaemonPlus:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Buff2);
					break;
				//:-----------------------:
				case CardID.PlaneShiftPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ReleaseSoulPlus:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.SummonDaemonPlus:
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//:-----------------------:
				case CardID.VenomousOrbPlus:
					showPrefab(anim, PrefabColor.Poison, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.VirulentOrbPlus:
					showPrefab(anim, PrefabColor.Disease, PrefabEffect.Blast);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.AmuletOfFireWard:
				case CardID.AmuletOfFrostWard:
				case CardID.AmuletOfShockWard:
				case CardID.AmuletOfProtection:
				case CardID.AmuletOfDomination:
				case CardID.AmuletOfFreeAction:
				case CardID.AmuletOfNineLives:
				case CardID.AmuletOfRadiance:
				case CardID.AmuletOfReflection:
				case CardID.AmuletOfSevenKeys:
				//--------------------------:
				case CardID.AmuletOfFireWardPlus:
				case CardID.AmuletOfFrostWardPlus:
				case CardID.AmuletOfShockWardPlus:
				case CardID.AmuletOfProtectionPlus:
				case CardID.AmuletOfDominationPlus:
				case CardID.AmuletOfFreeActionPlus:
				case CardID.AmuletOfNineLivesPlus:
				case CardID.AmuletOfRadiancePlus:
				case CardID.AmuletOfReflectionPlus:
				case CardID.AmuletOfSevenKeysPlus:
					// All twenty amulet labels, base and Plus, fall through to this single
					// LootAmulet call. C# allows stacked case labels when no statements sit
					// between them.
					SoundDefines.playSound(Sound.LootAmulet);
					break;
				//:-----------------------:
				case CardID.RingOfBloodlust:
				case CardID.RingOfElements:
				case CardID.RingOfEvasion:
				case CardID.RingOfFamiliar:
				case CardID.RingOfFortitude:
				case CardID.RingOfHaste:
				case CardID.RingOfImmunity:
				case CardID.RingOfOutcasts:
				case CardID.RingOfShielding:
				case CardID.RingOfUnderdog:
				//:-----------------------:
				case CardID.RingOfBloodlustPlus:
				case CardID.RingOfElementsPlus:
				case CardID.RingOfEvasionPlus:
				case CardID.RingOfFamiliarPlus:
				case CardID.RingOfFortitudePlus:
				case CardID.RingOfHastePlus:
				case CardID.RingOfImmunityPlus:
				case CardID.RingOfOutcastsPlus:
				case CardID.RingOfShieldingPlus:
				case CardID.RingOfUnderdogPlus:
					// The rings work the same way: twenty stacked labels share LootRing.
					SoundDefines.playSound(Sound.LootRing);
					break;
				//:-----------------------:
				case CardID.PotionOfAntidote:
					// Potions split by sound. Some play LootPotion and then Drink with
					// Singletons.player, in the order the two calls are written. The rest play
					// only ThrownBreak. Neither kind spawns a prefab.
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfBurning:
					// PotionOfBurning plays ThrownBreak only, as do Charming, Confusion, HolyWater
					// and Sickness.
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfCharming:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfConfusion:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfEnergy:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfHealing:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfHolyWater:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfSickness:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfStrength:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfSwiftness:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//--------------------------:
				case CardID.PotionOfAntidotePlus:
					// The Plus potions keep the same split between the two-sound and ThrownBreak
					// cases.
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfBurningPlus:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfCharmingPlus:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfConfusionPlus:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfEnergyPlus:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfHealingPlus:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfHolyWaterPlus:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfSicknessPlus:
					SoundDefines.playSound(Sound.ThrownBreak);
					break;
				//:-----------------------:
				case CardID.PotionOfStrengthPlus:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//:-----------------------:
				case CardID.PotionOfSwiftnessPlus:
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.ScrollOfBanishment:
					// None of the scroll prefabs use the Blast effect; they use Burst, Dispel,
					// Effect1, Buff2 and Swirl. So each one plays SpellHitSwirl before its
					// getPrefabSound sound.
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Burst);
					break;
				//:-----------------------:
				case CardID.ScrollOfBlessing:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ScrollOfDispel:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Dispel,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfDistraction:
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//:-----------------------:
				case CardID.ScrollOfEnchanting:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ScrollOfGimmiedat:
					// Uses the same Elemental Effect1 Blasted triple as Telekinesis, so the two
					// look and sound alike.
					showPrefab(anim, PrefabColor.Elemental, PrefabEffect.Effect1,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfKnowledge:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.ScrollOfPolymorph:
					showPrefab(anim, PrefabColor.Disease, PrefabEffect.Buff2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfSummoning:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Swirl,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfTurning:
					showPrefab(anim, PrefabColor.Divine, PrefabEffect.Burst);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.ScrollOfBanishmentPlus:
					// The Plus scrolls mirror the base scrolls exactly.
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Burst);
					break;
				//:-----------------------:
				case CardID.ScrollOfBlessingPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ScrollOfDispelPlus:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Dispel,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfDistractionPlus:
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//:-----------------------:
				case CardID.ScrollOfEnchantingPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.ScrollOfGimmiedatPlus:
					showPrefab(anim, PrefabColor.Elemental, PrefabEffect.Effect1,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfKnowledgePlus:
					SoundDefines.playSound(Sound.SpellHitBuff1);
					break;
				//:-----------------------:
				case CardID.ScrollOfPolymorphPlus:
					showPrefab(anim, PrefabColor.Disease, PrefabEffect.Buff2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfSummoningPlus:
					showPrefab(anim, PrefabColor.Blood, PrefabEffect.Swirl,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.ScrollOfTurningPlus:
					showPrefab(anim, PrefabColor.Divine, PrefabEffect.Burst);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.WandOfBaffling:
					// WandOfBaffling uses Divine Effect2 Blasted. The area wands below pass
					// Variation.Enlarged with Blast, and WandOfTorture uses a plain Magic Blast.
					showPrefab(anim, PrefabColor.Divine, PrefabEffect.Effect2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.WandOfBlizzard:
					// WandOfBlizzard resolves (Frost, Blast, Enlarged). It plays SpellHitBlast1
					// plus getPrefabSound(Blast, Enlarged).
					showPrefab(anim, PrefabColor.Frost, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfChanneling:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.WandOfInferno:
					showPrefab(anim, PrefabColor.Fire, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfMaelstrom:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfScripting:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.WandOfShifting:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.WandOfTempest:
					showPrefab(anim, PrefabColor.Shock, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfTorture:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.WandOfWonders:
					// WandOfWonders is the only wand that plays SpellHitBurst, and it spawns
					// nothing.
					SoundDefines.playSound(Sound.SpellHitBurst);
					break;
				//--------------------------:
				//--------------------------:
				case CardID.WandOfBafflingPlus:
					// The Plus wands mirror the base wands.
					showPrefab(anim, PrefabColor.Divine, PrefabEffect.Effect2,
						Variation.Blasted);
					break;
				//:-----------------------:
				case CardID.WandOfBlizzardPlus:
					showPrefab(anim, PrefabColor.Frost, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfChannelingPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.WandOfInfernoPlus:
					showPrefab(anim, PrefabColor.Fire, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfMaelstromPlus:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfScriptingPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.WandOfShiftingPlus:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//:-----------------------:
				case CardID.WandOfTempestPlus:
					showPrefab(anim, PrefabColor.Shock, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//:-----------------------:
				case CardID.WandOfTorturePlus:
					showPrefab(anim, PrefabColor.Magic, PrefabEffect.Blast);
					break;
				//:-----------------------:
				case CardID.WandOfWondersPlus:
					SoundDefines.playSound(Sound.SpellHitBurst);
					break;
				//--------------------------:
				//--------------------------:
				//--------------------------:
				//--------------------------:
				case CardID.AltrensKiss:
					// The single cards from here on have no Plus case in this switch. AltrensKiss
					// uses the melee slash and miss sound.
					showAttack(anim);
					break;
				//--------------------------:
				case CardID.RoyalArmour:
					// RoyalArmour plays EquipItem, like the defensive cards.
					SoundDefines.playSound(Sound.EquipItem);
					break;
				//--------------------------:
				case CardID.UnholyPower:
					// UnholyPower is the only case that uses SpellHitBuff2.
					SoundDefines.playSound(Sound.SpellHitBuff2);
					break;
				//--------------------------:
				case CardID.AmuletOfWiser:
					SoundDefines.playSound(Sound.LootAmulet);
					break;
				//--------------------------:
				case CardID.RingOfEbbin:
					// RingOfEbbin uses LootRing, like the stacked ring labels above.
					SoundDefines.playSound(Sound.LootRing);
					break;
				//--------------------------:
				case CardID.AltarasBlast:
					// AltarasBlast shares the Frost Blast Enlarged triple with WandOfBlizzard, so
					// both pick the same prefab and sounds.
					showPrefab(anim, PrefabColor.Frost, PrefabEffect.Blast,
						Variation.Enlarged);
					break;
				//--------------------------:
				case CardID.PotionOfFubar:
					// PotionOfFubar follows the LootPotion-then-Drink pattern.
					SoundDefines.playSound(Sound.LootPotion);
					SoundDefines.playSound(Sound.Drink, Singletons.player);
					break;
				//--------------------------:
				case CardID.ScrollOfEnder:
					SoundDefines.playSound(Sound.SpellHitSwirl);
					break;
				//--------------------------:
				case CardID.WandOfArming:
					SoundDefines.playSound(Sound.SpellHitEffect);
					break;
				//--------------------------:
				case CardID.TheEqualizer:
					// TheEqualizer is the only card with the Equalizer sound.
					SoundDefines.playSound(Sound.Equalizer);
					break;
			}
		}
		//-----------------------------------------------------------------------
		public static void showBloodSpatter(AnimObject anim)
		{
			// The value from RNG.random(8) is turned into a string and appended to pick a numbered
			// bloodSpatter prefab. It goes through the private string overload, so it plays no
			// sound and does nothing for a null anim.
			showPrefab(anim, "rogue/prefabs/spatters/bloodSpatter" +
				RNG.random(8).ToString());
		}
		//-----------------------------------------------------------------------
		public static void showBloodSplash(AnimObject anim)
		{
			// Always spawns the single bloodSplash prefab, with no random suffix and no sound, and
			// nothing when anim is null.
			showPrefab(anim, "rogue/prefabs/spatters/bloodSplash");
		}
	}
}
