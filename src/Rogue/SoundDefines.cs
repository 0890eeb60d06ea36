/*
 * Maps Sound and Music enum values to audio clips loaded from Resources under "rogue/sounds/", and
 * decides whether a sound reaches the client sequencer and which variant plays. playSound is the
 * single gate for table sounds. It checks the player's deafness and the player-only and
 * hearing-range rules, picks the next clip variant, and chooses a male or female file from the
 * source creature. The loot, move, charge, push, entry, victory, defeat and kill-count helpers
 * only pick a Sound from game state and route it through playSound. The shared currentMusic field
 * lets playMusic stop the previous track before starting another, and both tables are indexed by
 * casting the enum to int.
 */
using System;
using Jaldalin.Gfx;
using Jaldalin.Utils;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using UnityEngine;
namespace Rogue
{
	public static class SoundDefines
	{
		/// <summary>
		/// Eight tiles, the same distance that both isWithinHearRange overloads write as a literal
		/// when they test each axis.
		/// </summary>
		public const int NOTICE_RADIUS = 8;

		/// <summary>
		/// Read as SOUNDS[(int)sound], so the entry at position n must be the one for the Sound
		/// whose integer value is n. The id field plays no part in the lookup, so adding or
		/// reordering an entry without matching the enum makes other sounds play the wrong clip.
		/// Every clip is loaded with Resources.Load during type initialization. The arguments after
		/// the file names are clip count, player-only, range check and sequential; for example,
		/// Search has 7 clips played in turn and only for the player.
		/// </summary>
		private static SoundDefines.SoundData[] SOUNDS = new SoundDefines.SoundData[]
		{
			new SoundDefines.SoundData(Sound.Undefined, null, 1, false, false, false),
			new SoundDefines.SoundData(Sound.CantUse, "actions/cantUse", 1, false, false, false),
			new SoundDefines.SoundData(Sound.BreakGlass, "actions/breakGlass", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BreakSolid, "actions/breakSolid", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BreakWood, "actions/breakWood", 1, false, true, false),
			new SoundDefines.SoundData(Sound.KickFail, "actions/kickFail", 3, false, false, false),
			new SoundDefines.SoundData(Sound.StepOnWood, "actions/stepOnWood", 1, false, true, false),
			new SoundDefines.SoundData(Sound.LoseHealth, "actions/loseHealth", 4, false, true, false),
			new SoundDefines.SoundData(Sound.Search, "actions/search", 7, true, false, true),
			new SoundDefines.SoundData(Sound.SwapWeapons, "actions/swapWeapons", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LightTorch, "actions/lightTorch", 1, false, false, false),
			new SoundDefines.SoundData(Sound.DouseTorch, "actions/douseTorch", 1, false, false, false),
			new SoundDefines.SoundData(Sound.TryOpen, "actions/tryOpen", 1, false, false, false),
			new SoundDefines.SoundData(Sound.OpenDoor, "actions/openDoor", 1, false, false, false),
			new SoundDefines.SoundData(Sound.CloseDoor, "actions/closeDoor", 1, false, false, false),
			new SoundDefines.SoundData(Sound.OpenGate, "actions/openGate", 1, false, false, false),
			new SoundDefines.SoundData(Sound.CloseGate, "actions/closeGate", 1, false, false, false),
			new SoundDefines.SoundData(Sound.DigWall, "actions/digWall", 1, false, true, false),
			new SoundDefines.SoundData(Sound.DropBoulder, "actions/dropBoulder", 1, false, false, false),
			new SoundDefines.SoundData(Sound.PushBoulder, "actions/malePush", "actions/femalePush", 1, true, false, false),
			new SoundDefines.SoundData(Sound.MoveBoulder, "actions/moveBoulder", 1, false, false, false),
			new SoundDefines.SoundData(Sound.AlarmTrigger, "actions/alarmTrigger", 1, false, false, false),
			new SoundDefines.SoundData(Sound.OrderFriends, "actions/maleOrder", "actions/femaleOrder", 3, true, false, true),
			new SoundDefines.SoundData(Sound.ChargeAt, "actions/maleCharge", "actions/femaleCharge", 1, true, false, false),
			new SoundDefines.SoundData(Sound.PickLockFailure, "actions/pickLockFailure", 1, false, false, false),
			new SoundDefines.SoundData(Sound.PickLockSuccess, "actions/pickLockSuccess", 1, false, false, false),
			new SoundDefines.SoundData(Sound.EnterBearTrap, "actions/bearTrap", 1, false, true, false),
			new SoundDefines.SoundData(Sound.EnterSpikeTrap, "actions/spikeTrap", 1, false, true, false),
			new SoundDefines.SoundData(Sound.EnterSpikedPit, "actions/spikedPit", 1, false, true, false),
			new SoundDefines.SoundData(Sound.EnterWaterPit, "actions/waterPit", 3, false, true, false),
			new SoundDefines.SoundData(Sound.DisarmBearTrap, "actions/disarmBearTrap0", 1, false, false, false),
			new SoundDefines.SoundData(Sound.DisarmSpikeTrap, "actions/disarmSpikeTrap0", 1, false, false, false),
			new SoundDefines.SoundData(Sound.DisarmMagicTrap, "actions/disarmMagicTrap0", 1, false, false, false),
			new SoundDefines.SoundData(Sound.BearTrapDisarmed, "actions/disarmBearTrap1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpikeTrapDisarmed, "actions/disarmSpikeTrap1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.MagicTrapDisarmed, "actions/disarmMagicTrap1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.RestFailure, "actions/restFailure", 1, false, false, false),
			new SoundDefines.SoundData(Sound.RestSuccess, "actions/restSuccess", 1, false, false, false),
			new SoundDefines.SoundData(Sound.UseStairs, "actions/useStairs", 1, false, false, false),
			new SoundDefines.SoundData(Sound.SpawnSpider, "actions/spawnSpider", 1, false, false, false),
			new SoundDefines.SoundData(Sound.SpawnUndead, "actions/spawnUndead", 1, false, false, false),
			new SoundDefines.SoundData(Sound.SpawnTreeman, "actions/spawnTreeman", 1, false, false, false),
			new SoundDefines.SoundData(Sound.TriggerDemonrat, "actions/triggerDemonrat", 1, false, false, false),
			new SoundDefines.SoundData(Sound.InstantKill, "actions/instantKill", 1, false, false, false),
			new SoundDefines.SoundData(Sound.UseShrooms, "actions/useShrooms", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FailShrooms, "actions/failShrooms", 1, false, false, false),
			new SoundDefines.SoundData(Sound.DropItem, "actions/dropItem", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BreakItem, "actions/breakItem", 1, true, true, false),
			new SoundDefines.SoundData(Sound.EquipItem, "actions/equipItem", 8, false, true, false),
			new SoundDefines.SoundData(Sound.DisarmItem, "actions/disarmItem", 1, true, false, false),
			new SoundDefines.SoundData(Sound.LookAt, "actions/lookAt", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootArrow, "actions/lootArrow", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootRing, "actions/lootRing", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootAmulet, "actions/lootAmulet", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootPotion, "actions/lootPotion", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootScroll, "actions/lootScroll", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootTome, "actions/lootTome", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootWand, "actions/lootWand", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootTrap, "actions/lootTrap", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootItem, "actions/lootItem", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LootCoins, "actions/lootCoins", 1, false, false, false),
			new SoundDefines.SoundData(Sound.UseCoins, "actions/useCoins", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FlipCoin, "actions/flipCoin", 1, false, false, false),
			new SoundDefines.SoundData(Sound.RearmWeapon, "actions/rearmWeapon", 1, false, false, false),
			new SoundDefines.SoundData(Sound.MeleeHit, "actions/meleeHit", 5, false, true, false),
			new SoundDefines.SoundData(Sound.MeleeMiss, "actions/meleeMiss", 7, false, true, false),
			new SoundDefines.SoundData(Sound.MeleeBlock, "actions/meleeBlock", 2, false, true, false),
			new SoundDefines.SoundData(Sound.MeleeParry, "actions/meleeParry", 4, false, true, false),
			new SoundDefines.SoundData(Sound.RangedHit, "actions/rangedHit", 2, false, true, false),
			new SoundDefines.SoundData(Sound.RangedMiss, "actions/rangedMiss", 3, false, true, false),
			new SoundDefines.SoundData(Sound.ArrowLands, "actions/arrowLands", 1, false, true, false),
			new SoundDefines.SoundData(Sound.ThrownHit, "actions/thrownHit", 2, false, true, false),
			new SoundDefines.SoundData(Sound.ThrownMiss, "actions/thrownMiss", 2, false, true, false),
			new SoundDefines.SoundData(Sound.ThrownBreak, "actions/thrownBreak", 2, false, true, false),
			new SoundDefines.SoundData(Sound.GunTrigger, "actions/gunTrigger", 1, false, true, false),
			new SoundDefines.SoundData(Sound.Equalizer, "actions/equalizer", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BatMove, "actions/batMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.DogMove, "actions/dogMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.RatMove, "actions/ratMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SnailMove, "actions/snailMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SnakeMove, "actions/snakeMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpiderMove, "actions/spiderMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.WhelpMove, "actions/whelpMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.WolfMove, "actions/wolfMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.FireWurmMove, "actions/fireWurmMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BearlingMove, "actions/bearlingMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.CaveCrabMove, "actions/CaveCrabMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BigMouthMove, "actions/BigMouthMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.ShroomlingMove, "actions/ShroomlingMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.LootHoarderMove, "actions/lootHoarderMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.ChriMove, "actions/chriMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.BaltharMove, "actions/baltharMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.BierkoffMove, "actions/bierkoffMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.HumanMove, "actions/humanMove", 3, false, true, false),
			new SoundDefines.SoundData(Sound.LivingAirMove, "actions/livingAirMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.LivingEarthMove, "actions/livingEarthMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.LivingFireMove, "actions/livingFireMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.LivingWaterMove, "actions/livingWaterMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.AirMove, "actions/airMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.BearMove, "actions/bearMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.DemonratMove, "actions/demonratMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.DrakeMove, "actions/drakeMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.EarthMove, "actions/earthMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.FireMove, "actions/fireMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.FloaterMove, "actions/floaterMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.GlutopodMove, "actions/glutopodMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.InfernalMove, "actions/infernalMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.LasherMove, "actions/lasherMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.MamalobMove, "actions/mamalobMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.TreemanMove, "actions/treemanMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.TrollMove, "actions/trollMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.WaterMove, "actions/waterMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.WraithMove, "actions/wraithMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.AbyssalClawMove, "actions/abyssalClawMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.DancingWeaponMove, "actions/dancingWeaponMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.SkaldirMove, "actions/skaldirMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.PeargeleMove, "actions/peargeleMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.GurmurMove, "actions/gurmurMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.BadakathMove, "actions/badakathMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.BadakathWins, "actions/badakathWins", 1, false, false, false),
			new SoundDefines.SoundData(Sound.Earthquake, "actions/earthquake", 1, false, false, false),
			new SoundDefines.SoundData(Sound.ZombieBite, "actions/zombieBite", 2, false, true, true),
			new SoundDefines.SoundData(Sound.Gulp, "actions/maleGulp", "actions/femaleGulp", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Drink, "actions/maleDrink", "actions/femaleDrink", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Whirlwind1, "actions/whirlwind1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.Whirlwind2, "actions/whirlwind2", 1, false, true, false),
			new SoundDefines.SoundData(Sound.Whirlwind3, "actions/whirlwind3", 1, false, true, false),
			new SoundDefines.SoundData(Sound.ClockTick, "actions/clockTick", 4, false, false, true),
			new SoundDefines.SoundData(Sound.SniffSnort, "effects/sniffSnort", 5, true, false, false),
			new SoundDefines.SoundData(Sound.Sneeze, "effects/maleSneeze", "effects/femaleSneeze", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Cough, "effects/maleCough", "effects/femaleCough", 2, true, false, false),
			new SoundDefines.SoundData(Sound.Groan, "effects/maleGroan", "effects/femaleGroan", 3, true, false, false),
			new SoundDefines.SoundData(Sound.Gasp, "effects/maleGasp", "effects/femaleGasp", 4, true, false, false),
			new SoundDefines.SoundData(Sound.Laugh, "effects/maleLaugh", "effects/femaleLaugh", 5, true, false, false),
			new SoundDefines.SoundData(Sound.Sigh, "effects/maleSigh", "effects/femaleSigh", 1, true, false, false),
			new SoundDefines.SoundData(Sound.GainCurse, "effects/gainCurse", 2, true, false, true),
			new SoundDefines.SoundData(Sound.Identify, "effects/maleIdentify", "effects/femaleIdentify", 2, true, false, true),
			new SoundDefines.SoundData(Sound.Horror, "effects/maleHorror", "effects/femaleHorror", 2, true, false, false),
			new SoundDefines.SoundData(Sound.Afraid, "effects/maleFear", "effects/femaleFear", 4, true, false, false),
			new SoundDefines.SoundData(Sound.Asleep, "effects/asleep", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Blinded, "effects/blinded", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Charmed, "effects/charmed", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Chilled, "effects/chilled", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Deafened, "effects/deafened", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Clearcast, "effects/clearcast", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Energised, "effects/energised", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Envious, "effects/envious", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Frenzied, "effects/frenzied", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Greedy, "effects/greedy", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Hastened, "effects/hastened", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Insightful, "effects/insightful", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Invisible, "effects/invisible", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Levitated, "effects/levitated", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Lustful, "effects/lustful", 1, true, false, false),
			new SoundDefines.SoundData(Sound.OnFire, "effects/onFire", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Paralysed, "effects/maleScream", "effects/femaleScream", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Polymorphed, "effects/polymorphed", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Reckless, "effects/reckless", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Shocked, "effects/shocked", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Silenced, "effects/silenced", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Slowed, "effects/maleYawn", "effects/femaleYawn", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Stunned, "effects/stunned", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Vitalised, "effects/vitalised", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Revitalised, "effects/revitalised", 1, true, false, false),
			new SoundDefines.SoundData(Sound.Wounded, "effects/wounded", 1, true, false, false),
			new SoundDefines.SoundData(Sound.SpellCastBlast, "spells/spellCastBlast", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellCastBuff1, "spells/spellCastBuff1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellCastBuff2, "spells/spellCastBuff2", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellCastDispel, "spells/spellCastDispel", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellCastEffect, "spells/spellCastEffect", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitBlast1, "spells/spellHitBlast1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitBlast2, "spells/spellHitBlast2", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitBlast3, "spells/spellHitBlast3", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitBuff1, "spells/spellHitBuff1", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitBuff2, "spells/spellHitBuff2", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitBurst, "spells/spellHitBurst", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitDispel, "spells/spellHitDispel", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitEffect, "spells/spellHitEffect", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellHitSwirl, "spells/spellHitSwirl", 1, false, true, false),
			new SoundDefines.SoundData(Sound.SpellMiscast, "spells/spellMiscast", 1, false, true, false),
			new SoundDefines.SoundData(Sound.ShowWindow, "interface/showWindow", 1, false, false, false),
			new SoundDefines.SoundData(Sound.HideWindow, "interface/hideWindow", 1, false, false, false),
			new SoundDefines.SoundData(Sound.LevelUpDing, "interface/levelUpDing", 1, false, false, false),
			new SoundDefines.SoundData(Sound.HeritageGained, "interface/heritageGained", 1, false, false, false),
			new SoundDefines.SoundData(Sound.StartGainAbility, "interface/startGainAbility", 1, false, false, false),
			new SoundDefines.SoundData(Sound.StopGainAbility, "interface/stopGainAbility", 1, false, false, false),
			new SoundDefines.SoundData(Sound.StartGainTalent, "interface/startGainTalent", 1, false, false, false),
			new SoundDefines.SoundData(Sound.StopGainTalent, "interface/stopGainTalent", 1, false, false, false),
			new SoundDefines.SoundData(Sound.TalentGained, "interface/talentGained", 1, false, false, false),
			new SoundDefines.SoundData(Sound.SelectSpell, "interface/selectSpell", 1, false, false, false),
			new SoundDefines.SoundData(Sound.UnlockTcgCard, "interface/unlockTcgCard", 1, false, false, false),
			new SoundDefines.SoundData(Sound.WinPuzzleGame, "interface/winPuzzleGame", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceCrazy, "voices/fpsVoiceCrazy", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceDefeat, "voices/fpsVoiceDefeat", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceDominating, "voices/fpsVoiceDominating", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceDoublekill, "voices/fpsVoiceDoublekill", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceFight, "voices/fpsVoiceFight", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceFrenzy, "voices/fpsVoiceFrenzy", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceFury, "voices/fpsVoiceFury", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceGameOver, "voices/fpsVoiceGameOver", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceHeadShot, "voices/fpsVoiceHeadShot", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceHumiliation, "voices/fpsVoiceHumiliation", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceKillingSpree, "voices/fpsVoiceKillingSpree", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceManiac, "voices/fpsVoiceManiac", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceRampage, "voices/fpsVoiceRampage", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceTriplekill, "voices/fpsVoiceTriplekill", 1, false, false, false),
			new SoundDefines.SoundData(Sound.FpsVoiceVictory, "voices/fpsVoiceVictory", 1, false, false, false),
			new SoundDefines.SoundData(Sound.SlurpCowrain, "actions/slurpCowrain", 1, false, false, false),
			new SoundDefines.SoundData(Sound.GrailHumming, "actions/grailHumming", 1, false, false, false),
			new SoundDefines.SoundData(Sound.RecallCard, "tcg/recallCard", 2, false, false, true),
			new SoundDefines.SoundData(Sound.ManaBurn, "tcg/manaBurn", 2, false, false, true),
			new SoundDefines.SoundData(Sound.DealCard, "tcg/dealCard", 2, false, false, true),
			new SoundDefines.SoundData(Sound.MoveCard, "tcg/moveCard", 1, false, false, false),
			new SoundDefines.SoundData(Sound.Discard, "tcg/discard", 1, false, false, false),
			new SoundDefines.SoundData(Sound.ExpireCard, "tcg/expireCard", 1, false, false, false),
			new SoundDefines.SoundData(Sound.ExhaustCard, "tcg/exhaustCard", 1, false, false, false),
			new SoundDefines.SoundData(Sound.DummyMove, "tcg/dummyMove", 1, false, true, false),
			new SoundDefines.SoundData(Sound.AbominationMove, "tcg/abominationMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.BebeMove, "tcg/bebeMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.HooklerMove, "tcg/hooklerMove", 2, false, true, true),
			new SoundDefines.SoundData(Sound.Zombie, "actions/zombieMove", 2, false, true, true)
		};
		/// <summary>
		/// Read as MUSICS[(int)music] by playMusic and stopMusic, so entry n must describe the
		/// Music whose integer value is n. Unlike SOUNDS, nothing is loaded here; each MusicData
		/// loads its clip on first use.
		/// </summary>
		private static SoundDefines.MusicData[] MUSICS = new SoundDefines.MusicData[]
		{
			new SoundDefines.MusicData(Music.LoginScreen, "loginScreen"),
			new SoundDefines.MusicData(Music.HeroScreen, "heroScreen"),
			new SoundDefines.MusicData(Music.GameScreen, "gameScreen"),
			new SoundDefines.MusicData(Music.MenuScreen, "menuScreen"),
			new SoundDefines.MusicData(Music.DeathScreen, "deathScreen"),
			new SoundDefines.MusicData(Music.CreditsScreen, "creditsScreen"),
			new SoundDefines.MusicData(Music.ActionMusic, "actionMusic"),
			new SoundDefines.MusicData(Music.AxBalthar, "actionMusicBalthar"),
			new SoundDefines.MusicData(Music.AxStealer, "actionMusicStealer"),
			new SoundDefines.MusicData(Music.AxSkaldir, "actionMusicSkaldir"),
			new SoundDefines.MusicData(Music.AxMarksman, "actionMusicMarksman"),
			new SoundDefines.MusicData(Music.AxBierkoff, "actionMusicBierkoff"),
			new SoundDefines.MusicData(Music.AxOutcast, "actionMusicOutcast"),
			new SoundDefines.MusicData(Music.AxCalfaxx, "actionMusicCalfaxx"),
			new SoundDefines.MusicData(Music.AxShaydana, "actionMusicShaydana"),
			new SoundDefines.MusicData(Music.AxPeargele, "actionMusicPeargele"),
			new SoundDefines.MusicData(Music.AxPuzzle, "actionMusicPuzzle"),
			new SoundDefines.MusicData(Music.AxDreamweaver, "actionMusicDreamweaver"),
			new SoundDefines.MusicData(Music.AxChieftain, "actionMusicChieftain"),
			new SoundDefines.MusicData(Music.AxCaretaker, "actionMusicCaretaker"),
			new SoundDefines.MusicData(Music.AxCemetery, "actionMusicCemetery"),
			new SoundDefines.MusicData(Music.AxSalesman, "actionMusicSalesman")
		};
		/// <summary>
		/// Music most recently started by playMusic, where Undefined means none. playMusic uses it
		/// to avoid restarting the same track, and stopMusic uses it to know which clip to stop.
		/// </summary>
		private static Music currentMusic = Music.Undefined;

		/// <summary>
		/// Plays one clip for sound. src drives player-only filtering, hearing-range filtering and
		/// the male or female variant; dst is consulted only as an extra place that can bring a
		/// range-checked sound within earshot. With src null the sound plays at any distance in its
		/// male or single form, but player-only sounds are dropped, because null never equals the
		/// player, who is known to exist at that point.
		/// </summary>
		public static void playSound(Sound sound, Creature src = null, Location dst = null)
		{
			// Undefined, a missing player or a deafened player silences every table sound,
			// whatever its flags.
			if (sound != Sound.Undefined && Singletons.player != null && !Singletons.player.isDeafened())
			{
				// Depends on SOUNDS being in the same order as the Sound enum.
				int index = (int)sound;
				// Player-only sounds, such as the gendered voices and status-effect cues, are
				// dropped for any other source, including null.
				if (SOUNDS[index].playerOnly && src != Singletons.player)
				{
					return;
				}
				// Single-clip entries never change lastPlayed from 0, so they always use clip 0.
				int clip = SOUNDS[index].lastPlayed;
				if (SOUNDS[index].clipCount > 1)
				{
					// Writes go straight to SOUNDS[index] because SoundData is a struct. Access
					// through the array element changes the stored entry, whereas copying the
					// entry to a local first would lose the new lastPlayed and repeat the same
					// clip.
					if (SOUNDS[index].sequential)
					{
						// Sequential sounds step through their variants in order and wrap around.
						// With clipCount 7 and lastPlayed starting at 0, the first call plays clip
						// 1 and later calls play 2 to 6. The next call raises the counter to 7,
						// resets it to 0 and plays clip 0.
						int next = ++SOUNDS[index].lastPlayed;
						if (next >= SOUNDS[index].clipCount)
						{
							SOUNDS[index].lastPlayed = 0;
						}
						clip = SOUNDS[index].lastPlayed;
					}
					else
					{
						// Other multi-clip sounds draw a variant from RNG.random with the clip
						// count and store it, so lastPlayed records the most recent choice.
						SOUNDS[index].lastPlayed = Jaldalin.Utils.RNG.random(SOUNDS[index].clipCount);
						clip = SOUNDS[index].lastPlayed;
					}
				}
				// The variant counter has already moved at this point, even if the range test
				// below then plays nothing.
				if (src != null)
				{
                    // Plays when the sound ignores range, when the player made it, or when the
                    // source creature or the target location is within 8 tiles of the player on
                    // both axes. isWithinHearRange returns false for a null dst, so in that case
                    // only src counts.
                    if (!SOUNDS[(int)sound].rangeCheck || src == Singletons.player || isWithinHearRange(src) || isWithinHearRange(dst))
                    {
						// src.isFemale() only matters for gendered entries; getAudioClip ignores
						// it for the rest.
						Singletons.client.sequencer.playSound(SOUNDS[index].getAudioClip(clip, src.isFemale()), 0);
						return;
					}
				}
				else
				{
					// Without a source there is no range test, and gendered sounds use the male
					// file.
					Singletons.client.sequencer.playSound(SOUNDS[index].getAudioClip(clip, false), 0);
				}
			}
		}

		/// <summary>
		/// One row of the sound table: the loaded clips for a Sound plus the flags that playSound
		/// reads. The mutable lastPlayed lives inside the struct, so entries must be changed in
		/// place through the array.
		/// </summary>
		private struct SoundData
		{
			/// <summary>
			/// Single-file form. With clips above 1 it appends the index to the file name, so
			/// "actions/kickFail" with 3 clips loads kickFail0, kickFail1 and kickFail2; with 1
			/// clip it loads the name unchanged. clips must be at least 1, because with 0 the write
			/// to element 0 throws.
			/// </summary>
			public SoundData(Sound id, string file, int clips, bool playerOnly, bool rangeCheck, bool sequential)
			{
				this.id = id;
				this.clipCount = clips;
				this.clips = new AudioClip[clips];
				if (clips > 1)
				{
					for (int i = 0; i < clips; i++)
					{
						this.clips[i] = Resources.Load<AudioClip>("rogue/sounds/" + file + i);
					}
				}
				else
				{
					this.clips[0] = Resources.Load<AudioClip>("rogue/sounds/" + file);
				}
				this.playerOnly = playerOnly;
				this.genderCheck = false;
				this.rangeCheck = rangeCheck;
				this.sequential = sequential;
				this.lastPlayed = 0;
			}

			/// <summary>
			/// Gendered form: the array holds two clips per variant, male at even positions and
			/// female at odd ones. Cough with 2 clips becomes maleCough0, femaleCough0, maleCough1,
			/// femaleCough1. clipCount still stores the variant count, not the array length.
			/// </summary>
			public SoundData(Sound id, string male, string female, int clips, bool playerOnly, bool rangeCheck, bool sequential)
			{
				this.id = id;
				this.clipCount = clips;
				this.clips = new AudioClip[clips * 2];
				if (clips > 1)
				{
					for (int i = 0; i < clips; i++)
					{
						this.clips[i * 2] = Resources.Load<AudioClip>("rogue/sounds/" + male + i);
						this.clips[i * 2 + 1] = Resources.Load<AudioClip>("rogue/sounds/" + female + i);
					}
				}
				else
				{
					this.clips[0] = Resources.Load<AudioClip>("rogue/sounds/" + male);
					this.clips[1] = Resources.Load<AudioClip>("rogue/sounds/" + female);
				}
				this.playerOnly = playerOnly;
				this.genderCheck = true;
				this.rangeCheck = rangeCheck;
				this.sequential = sequential;
				this.lastPlayed = 0;
			}

			/// <summary>
			/// Maps a variant index to the stored clip. For a gendered entry, index 1 with female
			/// true reads position 1*2+1 = 3; non-gendered entries ignore female.
			/// </summary>
			public AudioClip getAudioClip(int index, bool female = false)
			{
				if (this.genderCheck)
				{
					return this.clips[index * 2 + (female ? 1 : 0)];
				}
				return this.clips[index];
			}

			/// <summary>
			/// Kept alongside the data only; lookups go by array position.
			/// </summary>
			public Sound id;

			/// <summary>
			/// Number of variants, which playSound uses to pick or step the index. For gendered
			/// entries it is half the clips array length.
			/// </summary>
			public int clipCount;

			private AudioClip[] clips;

			/// <summary>
			/// When set, playSound drops the sound unless the player is the source.
			/// </summary>
			public bool playerOnly;

			/// <summary>
			/// Fixed by the constructor used: false for one file name, true for a male and a female
			/// name.
			/// </summary>
			public bool genderCheck;

			/// <summary>
			/// When set, a sound from a non-player source plays only within the player's hearing
			/// range.
			/// </summary>
			public bool rangeCheck;

			/// <summary>
			/// Selects in-order stepping instead of random choice for multi-clip sounds.
			/// </summary>
			public bool sequential;

			/// <summary>
			/// Index of the variant played most recently. It starts at 0 and playSound updates it
			/// in place.
			/// </summary>
			public int lastPlayed;
		}

		/// <summary>
		/// Starts a track unless music is Undefined or already current; calling again with the same
		/// value does nothing, so the track is not restarted. A running track is stopped before the
		/// new clip is requested.
		/// </summary>
		public static void playMusic(Music music)
		{
			// Logged on every call, including calls the check below ignores.
			Debugger.debug("SoundDefines.playMusic(" + music.ToString() + ");");
			if (music != Music.Undefined && music != currentMusic)
			{
				if (currentMusic != Music.Undefined)
				{
					// stopMusic resets currentMusic to Undefined, and it is set again a few lines
					// below.
					stopMusic();
				}
				// The clip is loaded on first use through MusicData's cache, and currentMusic is
				// updated only after playback is requested.
				Singletons.client.sequencer.playMusic(MUSICS[(int)music].getAudioClip());
				currentMusic = music;
			}
		}

		/// <summary>
		/// Stops the clip of the current track if there is one, and clears currentMusic in every
		/// case, so a later playMusic with the same value starts it again.
		/// </summary>
		public static void stopMusic()
		{
			if (currentMusic != Music.Undefined)
			{
				Singletons.client.sequencer.stopMusic(MUSICS[(int)currentMusic].getAudioClip());
			}
			currentMusic = Music.Undefined;
		}

		/// <summary>
		/// Music table row whose clip is loaded lazily and cached inside the struct.
		/// </summary>
		private struct MusicData
		{
			public MusicData(Music id, string file)
			{
				this.id = id;
				this.file = file;
				this.clip = null;
			}

			/// <summary>
			/// The first call loads "rogue/sounds/" plus the file name, and later calls reuse the
			/// cached clip. The cache persists because callers invoke this directly on the MUSICS
			/// array element, which acts on the stored struct and not on a copy.
			/// </summary>
			public AudioClip getAudioClip()
			{
				if (this.clip == null)
				{
					this.clip = Resources.Load<AudioClip>("rogue/sounds/" + this.file);
				}
				return this.clip;
			}

			public Music id;

			public string file;

			private AudioClip clip;
		}

		/// <summary>
		/// Chooses a pickup sound by item type, tested in order so the first matching type wins. A
		/// null item or any unmatched type gets the generic LootItem. Every call passes no source,
		/// so range and gender rules do not apply.
		/// </summary>
		public static void playLootSound(Item item)
		{
			if (item != null)
			{
				// Coins are tested before every other type.
				if (item is Coin)
				{
					playSound(Sound.LootCoins, null, null);
					return;
				}
				if (item is Arrow)
				{
					// Feathered arrows get the generic pickup sound instead of the arrow one.
					if (((Arrow)item).isFeather())
					{
						playSound(Sound.LootItem, null, null);
						return;
					}
					playSound(Sound.LootArrow, null, null);
					return;
				}
				else
				{
					if (item is Ring)
					{
						playSound(Sound.LootRing, null, null);
						return;
					}
					if (item is Amulet)
					{
						playSound(Sound.LootAmulet, null, null);
						return;
					}
					if (item is Potion)
					{
						playSound(Sound.LootPotion, null, null);
						return;
					}
					if (item is Scroll)
					{
						playSound(Sound.LootScroll, null, null);
						return;
					}
					if (item is Tome)
					{
						playSound(Sound.LootTome, null, null);
						return;
					}
					if (item is Wand)
					{
						playSound(Sound.LootWand, null, null);
						return;
					}
					if (item is Tool)
					{
						// Tools whose name contains "Trap" (a case-sensitive substring match) get
						// the trap sound; other tools fall back to LootItem.
						if (item.getName().IndexOf("Trap") >= 0)
						{
							playSound(Sound.LootTrap, null, null);
							return;
						}
						playSound(Sound.LootItem, null, null);
						return;
					}
					else
					{
						playSound(Sound.LootItem, null, null);
					}
				}
			}
			else
			{
				playSound(Sound.LootItem, null, null);
			}
		}

		/// <summary>
		/// Plays a movement sound for creatures that are not friends of the player; a null creature
		/// does nothing. The polymorph and shapeshift overrides apply only to other creatures. The
		/// player always reaches the else branch, so its own getMoveSound is used, with HumanMove
		/// as the fallback when it is humanoid or shapeshifted.
		/// </summary>
		public static void playMoveSound(Creature creature)
		{
			if (creature != null && !creature.isFriend(Singletons.player))
			{
				// Any polymorphed creature other than the player sounds like a rat.
				if (creature.isPolymorphed() && creature != Singletons.player)
				{
					playSound(Sound.RatMove, creature, null);
					return;
				}
				// A shapeshifted non-player in none of the four forms below plays nothing, because
				// the else branch is skipped.
				if (creature.isShapeshifted() && creature != Singletons.player)
				{
					if (creature.isWolfForm())
					{
						playSound(Sound.WolfMove, creature, null);
						return;
					}
					if (creature.isBearForm())
					{
						playSound(Sound.BearMove, creature, null);
						return;
					}
					if (creature.isDingbatForm())
					{
						playSound(Sound.BierkoffMove, creature, null);
						return;
					}
					if (creature.isDemonratForm())
					{
						playSound(Sound.DemonratMove, creature, null);
						return;
					}
				}
				else
				{
					// The creature's own sound comes first, and the range check in playSound then
					// limits it to creatures near the player.
					Sound moveSound = creature.getMoveSound();
					if (moveSound != Sound.Undefined)
					{
						playSound(moveSound, creature, null);
						return;
					}
					// Only humanoids, or the player while shapeshifted, get the generic footstep
					// fallback; other creatures without a move sound stay silent.
					if (creature.isHumanoid() || (creature == Singletons.player && creature.isShapeshifted()))
					{
						playSound(Sound.HumanMove, creature, null);
					}
				}
			}
		}

		/// <summary>
		/// Polymorphed or shapeshifted creatures, the player included, get their form's move sound
		/// instead of a shout. Otherwise the ChargeAt shout plays, which is player-only and so is
		/// heard only when the player charges, followed by the normal move sound.
		/// </summary>
		public static void playChargeSound(Creature creature)
		{
			if (creature != null)
			{
				if (creature.isPolymorphed())
				{
					playSound(Sound.RatMove, creature, null);
					return;
				}
				if (creature.isShapeshifted())
				{
					if (creature.isWolfForm())
					{
						playSound(Sound.WolfMove, creature, null);
						return;
					}
					if (creature.isBearForm())
					{
						playSound(Sound.BearMove, creature, null);
						return;
					}
					if (creature.isDingbatForm())
					{
						playSound(Sound.BierkoffMove, creature, null);
						return;
					}
					if (creature.isDemonratForm())
					{
						playSound(Sound.DemonratMove, creature, null);
						return;
					}
				}
				else
				{
					playSound(Sound.ChargeAt, creature, null);
					// playMoveSound applies its own friend filter, so a friendly creature's charge
					// adds no footstep.
					playMoveSound(creature);
				}
			}
		}

		/// <summary>
		/// Same form handling as playChargeSound. Otherwise the PushBoulder grunt plays, which is
		/// player-only and so is heard only when the player pushes, followed by the move sound.
		/// </summary>
		public static void playPushSound(Creature creature)
		{
			if (creature != null)
			{
				if (creature.isPolymorphed())
				{
					playSound(Sound.RatMove, creature, null);
					return;
				}
				if (creature.isShapeshifted())
				{
					if (creature.isWolfForm())
					{
						playSound(Sound.WolfMove, creature, null);
						return;
					}
					if (creature.isBearForm())
					{
						playSound(Sound.BearMove, creature, null);
						return;
					}
					if (creature.isDingbatForm())
					{
						playSound(Sound.BierkoffMove, creature, null);
						return;
					}
					if (creature.isDemonratForm())
					{
						playSound(Sound.DemonratMove, creature, null);
						return;
					}
				}
				else
				{
					playSound(Sound.PushBoulder, creature, null);
					playMoveSound(creature);
				}
			}
		}

		/// <summary>
		/// Reacts to a creature stepping onto a tile; a null creature does nothing. Trap tiles
		/// return from inside the switch, so the Trigger and Bridge checks below run only for tiles
		/// that are not traps.
		/// </summary>
		public static void playEntrySound(Tile tile, Creature creature)
		{
			if (creature != null)
			{
				// The "as" cast yields null for tiles that are not traps, which sends them past
				// the switch.
				Trap trap = tile as Trap;
				if (trap != null)
				{
					// Each trap kind makes its sound only when Actions.canSnare says the creature
					// can be caught; subtypes outside 0 to 5 are silent.
					switch (trap.getSubType())
					{
					case 0:
						// Subtype 0 also stays silent when the creature knows the talent passed
						// here.
						if (Actions.canSnare(trap, creature) && !creature.isTalentKnown(8388608L))
						{
							playSound(Sound.EnterBearTrap, creature, null);
						}
						return;
					case 1:
						if (Actions.canSnare(trap, creature))
						{
							playSound(Sound.EnterSpikeTrap, creature, null);
						}
						return;
					case 2:
						if (Actions.canSnare(trap, creature))
						{
							// Groan is player-only, so this subtype is audible only when the
							// player steps in.
							playSound(Sound.Groan, creature, null);
						}
						return;
					case 3:
						if (Actions.canSnare(trap, creature))
						{
							playSound(Sound.EnterSpikedPit, creature, null);
						}
						return;
					case 4:
						if (Actions.canSnare(trap, creature))
						{
							playSound(Sound.EnterWaterPit, creature, null);
						}
						return;
					case 5:
						// Subtype 5 plays no sound and instead shows a particle effect at the
						// trap, chosen from its snare damage. The effect is skipped for the player
						// when it knows the same talent as subtype 0 and the ARCANE_GIMMICKRY
						// heritage is completed.
						if (Actions.canSnare(trap, creature) && !(creature == Singletons.player && creature.isTalentKnown(8388608L) && Achievements.isCompleted(Heritage.ARCANE_GIMMICKRY, false)))
						{
							// The damage checks run in this order and only the first match shows
							// an effect; damage that matches none shows nothing.
							if (trap.getSnareDamage().isDisease())
							{
								ParticleEffects.showSpellEffect(536870912L, trap.getX(), trap.getY(), false);
							}
							else if (trap.getSnareDamage().isPoison())
							{
								ParticleEffects.showSpellEffect(268435456L, trap.getX(), trap.getY(), false);
							}
							else if (trap.getSnareDamage().isFire())
							{
								ParticleEffects.showSpellEffect(8192L, trap.getX(), trap.getY(), false);
							}
							else if (trap.getSnareDamage().isFrost())
							{
								ParticleEffects.showSpellEffect(16384L, trap.getX(), trap.getY(), false);
							}
							else if (trap.getSnareDamage().isShock())
							{
								ParticleEffects.showSpellEffect(2048L, trap.getX(), trap.getY(), false);
							}
							else if (trap.getSnareDamage().teleports())
							{
								ParticleEffects.showSpellEffect(33554432L, trap.getX(), trap.getY(), false);
							}
							else if (trap.getSnareDamage().isMagical())
							{
								ParticleEffects.showSpellEffect(67108864L, trap.getX(), trap.getY(), false);
							}
						}
						return;
					default:
						return;
					}
				}
				if (tile is Trigger)
				{
					// Only Trigger subtype 0 makes a sound, and a levitating creature does not set
					// it off. No source is passed, so the alarm skips the range check and is heard
					// from anywhere.
					if (!creature.isLevitated() && tile.getSubType() == 0)
					{
						playSound(Sound.AlarmTrigger, null, null);
					}
				}
				else if (tile is Bridge && !creature.isLevitated())
				{
					// Bridge steps pass the creature as source, so they are range-checked and
					// quiet when far away.
					playSound(Sound.StepOnWood, creature, null);
				}
			}
		}

		/// <summary>
		/// True when the player carries the "Bloody Club" legendary effect, or when the stealer
		/// spawn event is completed and its kill event is not. It reads Singletons.player without a
		/// null check, so callers need an existing player.
		/// </summary>
		public static bool isBloodyClub()
		{
			return Singletons.player.hasLegendaryEffect("Bloody Club") || (Singletons.player.isCompleted(Player.GameEvent.STEALER_SPAWNED) && !Singletons.player.isCompleted(Player.GameEvent.STEALER_KILLED));
		}

		/// <summary>
		/// The announcer voice replaces the stairs sound only while isBloodyClub holds.
		/// </summary>
		public static void playVictorySound()
		{
			if (isBloodyClub())
			{
				playSound(Sound.FpsVoiceVictory, null, null);
				return;
			}
			playSound(Sound.UseStairs, null, null);
		}

		/// <summary>
		/// Same switch as playVictorySound, with the defeat voice.
		/// </summary>
		public static void playDefeatSound()
		{
			if (isBloodyClub())
			{
				playSound(Sound.FpsVoiceDefeat, null, null);
				return;
			}
			playSound(Sound.UseStairs, null, null);
		}

		/// <summary>
		/// Announcer lines after a kill, played only in the isBloodyClub state and with killCount
		/// above 0. Multi-kill counts take priority, then the kill spree, then a head shot, then a
		/// D6 pick. For example, killCount 1, killSpree 0, no head shot and a roll of 4 plays
		/// Dominating.
		/// </summary>
		public static void playKillCountSound()
		{
			if (isBloodyClub() && GameLogic.killCount > 0)
			{
				if (GameLogic.killCount >= 4)
				{
					playSound(Sound.FpsVoiceRampage, null, null);
					return;
				}
				if (GameLogic.killCount == 3)
				{
					playSound(Sound.FpsVoiceTriplekill, null, null);
					return;
				}
				if (GameLogic.killCount == 2)
				{
					playSound(Sound.FpsVoiceDoublekill, null, null);
					return;
				}
				// Reached only when killCount is 1, so the spree lines apply to single kills.
				if (GameLogic.killSpree >= 3)
				{
					playSound(Sound.FpsVoiceKillingSpree, null, null);
					return;
				}
				if (GameLogic.killSpree == 2)
				{
					playSound(Sound.FpsVoiceFrenzy, null, null);
					return;
				}
				if (GameLogic.killSpree == 1)
				{
					playSound(Sound.FpsVoiceFury, null, null);
					return;
				}
				if (GameLogic.headShot)
				{
					playSound(Sound.FpsVoiceHeadShot, null, null);
					return;
				}
				// Rolls of 3 and 4 share Dominating, and 5 and 6 share Humiliation; any other
				// value plays nothing.
				switch (Dice.roll("D6"))
				{
				case 1:
					playSound(Sound.FpsVoiceCrazy, null, null);
					return;
				case 2:
					playSound(Sound.FpsVoiceManiac, null, null);
					return;
				case 3:
				case 4:
					playSound(Sound.FpsVoiceDominating, null, null);
					return;
				case 5:
				case 6:
					playSound(Sound.FpsVoiceHumiliation, null, null);
					return;
				default:
					return;
				}
			}
		}

		/// <summary>
		/// Interface sounds go straight to the sequencer, bypassing the table and the deafness and
		/// player checks in playSound.
		/// </summary>
		public static void playDefaultClickSound()
		{
			Singletons.client.sequencer.playSound(AnimObject.CLICK_SOUND, 0);
		}

		public static void playDefaultCheckSound()
		{
			Singletons.client.sequencer.playSound(AnimObject.CHECK_SOUND, 0);
		}

		public static void playDefaultFocusSound()
		{
			Singletons.client.sequencer.playSound(AnimObject.FOCUS_SOUND, 0);
		}

		public static void playDefaultTypeSound()
		{
			Singletons.client.sequencer.playSound(AnimObject.TYPE_SOUND, 0);
		}

		/// <summary>
		/// Square hearing area: true when the creature is within 8 tiles of the player on each
		/// axis, which gives a 17 by 17 box. With the player at (10,10), a creature at (18,3) has
		/// dx 8 and dy 7 and is in range, while one at (19,10) has dx 9 and is not. A null creature
		/// or a missing player gives false.
		/// </summary>
		public static bool isWithinHearRange(Creature creature)
		{
			if (creature != null && Singletons.player != null)
			{
				int dx = Math.Abs(creature.getX() - Singletons.player.getX());
				int dy = Math.Abs(creature.getY() - Singletons.player.getY());
				if (dx <= 8 && dy <= 8)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same square test for a map location, which playSound uses for a sound's target; a null
		/// location or a missing player gives false.
		/// </summary>
		public static bool isWithinHearRange(Location location)
		{
			if (location != null && Singletons.player != null)
			{
				int dx = Math.Abs(location.x - Singletons.player.getX());
				int dy = Math.Abs(location.y - Singletons.player.getY());
				if (dx <= 8 && dy <= 8)
				{
					return true;
				}
			}
			return false;
		}
	}
}
