/*
 * Models a damage roll as a dice expression plus bit flags for its kinds, and turns hits into
 * per-kind damage numbers that are then applied to creatures. getWeaponDamage and
 * getEnvironmentalDamage each build a Result: every elemental field starts at minus the target's
 * resistance, flat and rolled amounts are added, and the Result setters clamp negatives to zero.
 * applyDamageEffects takes a Result, adjusts it for auras, vulnerabilities, ethereal form and
 * rings, then applies health loss, status effects, knock back, achievements and cause of death.
 * The two phases are meant to run in order, and the second may call itself again for partial
 * reflection and chain shock hits. The static knockBackLocation is the only state shared outside a
 * call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using Rogue.Logic.Items;
using Rogue.Logic.Knowledge;

namespace Rogue.Logic
{
	/// <summary>
	/// Holds one damage source: a dice expression rolled on demand and an int of kind flags. It is
	/// used for weapon, arrow and environmental damage, and it also hosts the static damage
	/// pipeline.
	/// </summary>
	public class Damage : Extensible
	{
		/// <summary>
		/// Each kind constant is a distinct single bit, so kinds combine with | and are tested with
		/// &amp;. For example, PHYSICAL | FIRE is 3, and both isPhysical and isFire are then true.
		/// </summary>
		public const int PHYSICAL = 1;
		public const int FIRE = 2;
		public const int FROST = 4;
		public const int SHOCK = 8;
		public const int POISON = 0x10;
		public const int DISEASE = 0x20;
		public const int MAGICAL = 0x40;
		public const int ENERGY_DRAIN = 0x80;
		public const int HEALTH_DRAIN = 0x100;
		public const int KNOCK_BACK = 0x200;
		public const int TELEPORT = 0x400;
		public const int CORROSIVE = 0x800;
		public const int AURELIUS = 0x1000;
		/// <summary>
		/// Written only when the player is knocked back to a different tile. applyDamageEffects
		/// does not move the player itself; it leaves the destination here, and reads of it see the
		/// last value written.
		/// </summary>
		public static Location knockBackLocation;
		private string expression;
		/// <summary>
		/// Bit set built from the kind constants above. The first constructor defaults it to
		/// PHYSICAL, and the XML constructor leaves it at 0 when no properties attribute is
		/// present.
		/// </summary>
		private int properties;

		/// <summary>
		/// A bare expression is treated as purely physical damage.
		/// </summary>
		public Damage(string expression)
		{
			this.expression = expression;
			this.properties = PHYSICAL;
		}

		public Damage(string expression, int properties)
		{
			this.expression = expression;
			this.properties = properties;
		}

		/// <summary>
		/// Copy constructor. The copy gets its own expression string, and a null expression stays
		/// null.
		/// </summary>
		public Damage(Damage damage)
		{
			if (damage.expression != null)
			{
				this.expression = string.Copy(damage.expression);
			}
			this.properties = damage.properties;
		}

		/// <summary>
		/// Reads the expression and the flags from an XML node. Since nothing else is initialised,
		/// a node without a properties attribute yields a Damage with no kind flags.
		/// </summary>
		public Damage(XMLNode node)
		{
			this.fromXMLNode (node);
		}

		public override string ToString()
		{
			return this.expression;
		}

		/// <summary>
		/// Serialises the expression and the raw flag integer as attributes of a single damage
		/// element, the same attribute names fromXMLNode reads.
		/// </summary>
		public XMLTree toXMLTree()
		{
			return new XMLTree(
				"<damage" +
					XMLAttribute.toString("expression", this.expression) +
					XMLAttribute.toString("properties", this.properties) +
				"/>"
			);
		}

		/// <summary>
		/// A null node leaves the object unchanged. A missing properties attribute keeps the
		/// current flags rather than resetting them.
		/// </summary>
		public void fromXMLNode(XMLNode node)
		{
			if (node != null)
			{
				this.setExpression(node.getAttribute("expression"));

				if (node.getAttribute("properties") != null)
				{
					this.properties = node.getIntAttribute("properties");
				}
			}
		}

		/// <summary>
		/// Each predicate masks one bit. Because every constant is positive and below the sign bit,
		/// &gt; 0 is equivalent to != 0.
		/// </summary>
		public bool isPhysical()
		{
			return (this.properties & PHYSICAL) > 0;
		}

		public bool isFire()
		{
			return (this.properties & FIRE) > 0;
		}

		public bool isFrost()
		{
			return (this.properties & FROST) > 0;
		}

		public bool isShock()
		{
			return (this.properties & SHOCK) > 0;
		}

		public bool isPoison()
		{
			return (this.properties & POISON) > 0;
		}

		public bool isDisease()
		{
			return (this.properties & DISEASE) > 0;
		}

		public bool isMagical()
		{
			return (this.properties & MAGICAL) > 0;
		}

		public bool drainsEnergy()
		{
			return (this.properties & ENERGY_DRAIN) > 0;
		}

		public bool drainsHealth()
		{
			return (this.properties & HEALTH_DRAIN) > 0;
		}

		public bool knocksBack()
		{
			return (this.properties & KNOCK_BACK) > 0;
		}

		public bool teleports()
		{
			return (this.properties & TELEPORT) > 0;
		}

		public bool isCorrosive()
		{
			return (this.properties & CORROSIVE) > 0;
		}

		public bool isAurelius()
		{
			return (this.properties & AURELIUS) > 0;
		}

		public string getExpression()
		{
			return this.expression;
		}

		public int getProperties()
		{
			return this.properties;
		}

		/// <summary>
		/// Rolls the expression again on every call, so two calls can return different numbers.
		/// Callers that need one consistent value must keep the first result, as getWeaponDamage
		/// does with innateDamage.
		/// </summary>
		public int getDamage()
		{
			return Dice.roll(this.expression);
		}

		/// <summary>
		/// The literal text "null", such as an attribute written from a null value, is stored as a
		/// real null, so getDamage is handed null in that case.
		/// </summary>
		public void setExpression(string expression)
		{
			if (expression != null && expression.CompareTo("null") != 0)
			{
				this.expression = expression;
			}
			else
			{
				this.expression = null;
			}
		}

		/// <summary>
		/// Each setter sets or clears one bit and leaves the other flags untouched. For example,
		/// properties 3 with setPhysical(false) becomes 2.
		/// </summary>
		public void setPhysical(bool state)
		{
			if (state)
			{
				this.properties = this.properties | PHYSICAL;
			}
			else
			{
				this.properties = this.properties & ~PHYSICAL;
			}
		}

		public void setFire(bool state)
		{
			if (state)
			{
				this.properties = this.properties | FIRE;
			}
			else
			{
				this.properties = this.properties & ~FIRE;
			}
		}

		public void setFrost(bool state)
		{
			if (state)
			{
				this.properties = this.properties | FROST;
			}
			else
			{
				this.properties = this.properties & ~FROST;
			}
		}

		public void setShock(bool state)
		{
			if (state)
			{
				this.properties = this.properties | SHOCK;
			}
			else
			{
				this.properties = this.properties & ~SHOCK;
			}
		}

		public void setPoison(bool state)
		{
			if (state)
			{
				this.properties = this.properties | POISON;
			}
			else
			{
				this.properties = this.properties & ~POISON;
			}
		}

		public void setDisease(bool state)
		{
			if (state)
			{
				this.properties = this.properties | DISEASE;
			}
			else
			{
				this.properties = this.properties & ~DISEASE;
			}
		}

		public void setMagical(bool state)
		{
			if (state)
			{
				this.properties = this.properties | MAGICAL;
			}
			else
			{
				this.properties = this.properties & ~MAGICAL;
			}
		}

		public void setEnergyDrain(bool state)
		{
			if (state)
			{
				this.properties = this.properties | ENERGY_DRAIN;
			}
			else
			{
				this.properties = this.properties & ~ENERGY_DRAIN;
			}
		}

		public void setHealthDrain(bool state)
		{
			if (state)
			{
				this.properties = this.properties | HEALTH_DRAIN;
			}
			else
			{
				this.properties = this.properties & ~HEALTH_DRAIN;
			}
		}

		public void setKnockback(bool state)
		{
			if (state)
			{
				this.properties = this.properties | KNOCK_BACK;
			}
			else
			{
				this.properties = this.properties & ~KNOCK_BACK;
			}
		}

		public void setTeleport(bool state)
		{
			if (state)
			{
				this.properties = this.properties | TELEPORT;
			}
			else
			{
				this.properties = this.properties & ~TELEPORT;
			}
		}

		public void setCorrosive(bool state)
		{
			if (state)
			{
				this.properties = this.properties | CORROSIVE;
			}
			else
			{
				this.properties = this.properties & ~CORROSIVE;
			}
		}

		public void setAurelius(bool state)
		{
			if (state)
			{
				this.properties = this.properties | AURELIUS;
			}
			else
			{
				this.properties = this.properties & ~AURELIUS;
			}
		}

		/// <summary>
		/// Applies a computed Result to dst. The damage fields are copied into locals and modified
		/// there, so the Result itself is only changed by applyPartialReflection. Nothing happens
		/// when dst or result is null. src may be null for environmental damage, and the branches
		/// that need an attacker check for it.
		/// </summary>
		public static void applyDamageEffects(Creature src, Creature dst, Result result)
		{
			if (dst != null)
			{
				if (result != null)
				{
					// Partial reflection halves every field of the shared Result and clears the
					// partial flag. It then sends that halved Result back at src, and the flag
					// being cleared stops the recursive call from reflecting again. Afterwards the
					// original target also takes the same halved amounts. For example, fire 7
					// becomes 3 for the attacker and 3 for the target.
					if (result.isPartially())
					{
						result.applyPartialReflection();
						Damage.applyDamageEffects(src, src, result);
					}
					// Each ally of dst whose current target is dst switches its target to the
					// attacker. Self-inflicted hits, including the reflected call above, are
					// skipped.
					if (src != null && dst != src)
					{
						int friendCount = dst.getFriendCount();
						for (int i = 0; i < friendCount; i++)
						{
							Creature friend = Singletons.area.getCreature(dst.getFriend(i));
							if (friend != null)
							{
								if (friend.getTarget() != null)
								{
									Creature target = friend.getTarget().getCreature();
									if (target != null && target == dst)
									{
										friend.setTarget(new Target(src));
									}
								}
							}
						}
					}
					// The name is captured before any damage, for use in the reflection
					// cause-of-death text at the end.
					string unprefixedDstName = dst.getPrefixedName(false);
					bool critical = result.isCritical();
					bool reflected = result.isReflected();
					bool killingBlow = result.isKillingBlow();
					// This starting total is recomputed further down once the per-kind values have
					// been adjusted.
					int combinedDamage = result.getCombinedDamage();
					int physicalDamage = result.getPhysicalDamage();
					int fireDamage = result.getFireDamage();
					int frostDamage = result.getFrostDamage();
					int shockDamage = result.getShockDamage();
					int poisonDamage = result.getPoisonDamage();
					int diseaseDamage = result.getDiseaseDamage();
					int magicalDamage = result.getMagicalDamage();
					int energyDrainDamage = result.getEnergyDrainDamage();
					int healthDrainDamage = result.getHealthDrainDamage();
					int knockBackDamage = result.getKnockBackDamage();
					int corrosionDamage = result.getCorrosionDamage();
					bool aurelius = result.isAurelius();
					Weapon weapon = result.getWeapon();
					Arrow arrow = result.getArrow();
					// Chainspark spreads the shock component to extra creatures. Each gets a fresh
					// Result holding only shock, so it is not critical and has no weapon. That
					// means the nested calls cannot chain again or trigger the weapon-based
					// effects.
					if (shockDamage > 0) {
						if (weapon != null) {
							if (weapon.hasLegendaryEffect("Chainspark")) {
								List<Creature> chainCreatures = Singletons.area.getChainDamageCreatures(src, dst);
								if (chainCreatures != null) {
									ParticleEffects.showSpellEffect(2048L, dst.getX(), dst.getY(), false);
									Result chainResult = new Result();
									chainResult.setShockDamage(shockDamage);
									for (int i = 0; i < chainCreatures.Count; i++) {
										Damage.applyDamageEffects(src, chainCreatures[i], chainResult);
										ParticleEffects.showSpellEffect(2048L, chainCreatures[i].getX(), chainCreatures[i].getY(), false);
									}
								}
							}
						}
					}
					// A fully reflected hit is resolved entirely against the attacker from here
					// on. With a null src, dst becomes null and everything below is skipped.
					if (reflected) {
						dst = src;
					}
					// Order matters from here: auras zero a kind first, vulnerabilities then
					// double what remains, and ethereal scaling and the conversion ring follow.
					if (dst != null) {
						if (dst.hasFireAura()) {
							fireDamage = 0;
						}
						if (dst.hasFrostAura()) {
							frostDamage = 0;
						}
						if (dst.hasShockAura()) {
							shockDamage = 0;
						}
						if (dst.hasPoisonAura()) {
							poisonDamage = 0;
						}
						if (dst.hasDiseaseAura()) {
							diseaseDamage = 0;
						}
						// Each vulnerability doubles its kind. For example, fire 4 on a
						// fire-vulnerable target becomes 8, unless a fire aura had already set it
						// to 0.
						if (dst.isVulnerableToPhysical()) {
							physicalDamage *= 2;
						}
						if (dst.isVulnerableToFire()) {
							fireDamage *= 2;
						}
						if (dst.isVulnerableToFrost()) {
							frostDamage *= 2;
						}
						if (dst.isVulnerableToShock()) {
							shockDamage *= 2;
						}
						if (dst.isVulnerableToPoison()) {
							poisonDamage *= 2;
						}
						if (dst.isVulnerableToDisease()) {
							diseaseDamage *= 2;
						}
						if (dst.isVulnerableToMagical()) {
							magicalDamage *= 2;
						}
						// Ethereal targets hit by an unenchanted weapon, or with no weapon, take
						// half physical and half secondary damage (rounded down). The elemental
						// and magical kinds are doubled unless the target has the blessed ghost
						// form.
						if (dst.isEthereal()) {
							if (weapon == null || weapon.getEnchant() == 0) {
								physicalDamage /= 2;
								if (!dst.isBlessedGhostForm()) {
									fireDamage *= 2;
									frostDamage *= 2;
									shockDamage *= 2;
									magicalDamage *= 2;
								}
								poisonDamage /= 2;
								diseaseDamage /= 2;
								energyDrainDamage /= 2;
								healthDrainDamage /= 2;
								knockBackDamage /= 2;
								corrosionDamage /= 2;
							}
						}
						// A conversion multiplier below 1 folds every elemental and magical kind
						// into physical and then scales the total. For example, physical 6, fire 4
						// and frost 2 at 0.5 give (6+4+2)*0.5 = 6 physical and 0 of everything
						// else.
						double conversion = dst.getEquipment().getRingOfConversionMultiplier();
						if (conversion < 1.0) {
							physicalDamage += diseaseDamage + poisonDamage + fireDamage + frostDamage + shockDamage + magicalDamage;
							magicalDamage = shockDamage = frostDamage = fireDamage = poisonDamage = diseaseDamage = 0;
							physicalDamage = (int)(physicalDamage * conversion);
						}
						// The bloodlust heal is based on physical damage before the cracking ring
						// multiplies it, so cracking does not increase the heal.
						if (physicalDamage > 0 && src != null) {
							double bloodlust = src.getEquipment().getRingOfBloodlustMultiplier();
							if (bloodlust > 0.0) {
								src.adjustHealth((int)(physicalDamage * bloodlust));
							}
							double cracking = src.getEquipment().getRingOfCrackingMultiplier();
							if (cracking > 1.0) {
								physicalDamage = (int)(physicalDamage * cracking);
							}
							// Lucky Number Seven applies only to the player hitting a real,
							// non-summoned creature other than themselves. It drops gold equal to
							// the physical damage, capped at 50 in spawnGoldCoins.
							if (src == Singletons.player && src.getItemArray().contains("Lucky Number Seven", -1) && src != dst && !dst.isSummoned() && !(dst is Illusion)) {
								Damage.spawnGoldCoins(dst, physicalDamage);
								// The item shatters when 2D6 is at most 1 + physical/21 + the
								// critical failure modifier. For example, 42 physical with
								// modifier 0 needs 3 or less, which is 3 chances in 36.
								if (Dice.roll("2D6") <= 1 + physicalDamage / 21 + src.getCriticalFailureModifier()) {
									Item luckySeven = src.getItemArray().getFirstItem("Lucky Number Seven", false);
									if (luckySeven != null) {
										if (src.getItemArray().removeItem(luckySeven)) {
											Singletons.combatLog.println(Localization.getString(StrCat.ItemLogs, "%s shatters to pieces.", luckySeven.getUpperCaseName()));
											ParticleEffects.showPrefab(src.getX(), src.getY(), 0, PrefabColor.Arcane, PrefabEffect.Blast, Variation.Default, true);
											SoundDefines.playSound(Sound.BreakItem, src);
										}
									}
								}
							}
						}
						// Same sum as Result.getCombinedDamage: energy drain, knock back and
						// corrosion never reduce health directly.
						combinedDamage = physicalDamage + magicalDamage + diseaseDamage + poisonDamage + fireDamage + frostDamage + shockDamage + healthDrainDamage;
						// With six Bloodrage pieces and a melee weapon, damage scales by (max +
						// missing) / max. For example, max 40 and health 10 give 70/40 = 1.75, so
						// 8 damage becomes 14.
						if (weapon != null && weapon.isMelee() && src.getSetItemCount("Bloodrage") >= 6) {
							int maxHealth = src.getMaxHealth();
							int missingHealth = maxHealth - src.getHealth();
							if (missingHealth > 0) {
								double bloodragePercentage = ((double)maxHealth + (double)missingHealth) / (double)maxHealth;
								combinedDamage = (int)(combinedDamage*bloodragePercentage);
							}
						}
						// With six Blackthorn pieces and a large weapon, a D6 roll of 5 or 6 (one
						// in three) doubles the total.
						if (weapon != null && weapon.isLarge() && src.getSetItemCount("Blackthorn") >= 6 && Dice.roll("D6") >= 5) {
							combinedDamage *= 2;
						}
							
						// A killing blow kills outright. Otherwise, the secondary effects in the
						// next block run only when the hit will not already kill.
						if (killingBlow) {
							if (src != null) {
								dst.killInstantly(src.getID());
							}
							else {
								dst.killInstantly(null);
							}
						}
						else if (combinedDamage < dst.getHealth()) {
							// Attacker id passed to status effects so they are credited to src. It
							// stays null for sourceless damage.
							string srcID = null;
							if (src != null) {
								srcID = src.getID();
							}
							// Armour takes wear only when the physical damage reaches at least the
							// target's level. For example, level 8 takes wear from 8 physical but
							// not from 7.
							if (physicalDamage >= dst.getLevel()) {
								Actions.handleDamageToArmour(src, dst, critical, 0);
							}
							// Fire, frost and shock inflict their status when 2D6 plus the damage
							// reaches 10, or always on vulnerable targets. For example, fire 3
							// needs 7 or more on 2D6, which is 21 chances in 36.
							if (fireDamage > 0 && !dst.isImmuneToFire()) {
								if (Dice.roll("2D6") + fireDamage >= 10 || dst.isVulnerableToFire()) {
									dst.getEffects().addStatusEffect(60, Dice.roll("D6"), fireDamage, srcID);
								}
							}
							if (frostDamage > 0 && !dst.isImmuneToFrost()) {
								if (Dice.roll("2D6") + frostDamage >= 10 || dst.isVulnerableToFrost()) {
									dst.getEffects().addStatusEffect(48, Dice.roll("D6"), frostDamage, srcID);
								}
							}
							if (shockDamage > 0 && !dst.isImmuneToShock()) {
								if (Dice.roll("2D6") + shockDamage >= 10 || dst.isVulnerableToShock()) {
									dst.getEffects().addStatusEffect(64, 1, shockDamage, srcID);
								}
							}
							// Poison uses a lower threshold of 7 than the other kinds. Its
							// duration is poisonDamage D6 times 10, so 2 poison gives 20 to 120.
							// Its effectiveness is D3-1, giving 0 to 2.
							if (poisonDamage > 0 && !dst.isImmuneToPoison()) {
								if (Dice.roll("2D6") + poisonDamage >= 7 || dst.isVulnerableToPoison()) {
									int poisonDuration = Dice.roll(poisonDamage + "D6")*10;
									int poisonEffectiveness = Dice.roll("D3") - 1;
									dst.getEffects().addPoisonEffect(27, poisonDuration, poisonEffectiveness, srcID);
									// A second 2D6 roll may add one extra poison effect. The
									// results 11-12, 10, 9, 5, 4 and 3 or less each pick a
									// different id, and 6 to 8 add nothing. All of them share the
									// duration and effectiveness rolled above.
									int statusRoll = Dice.roll("2D6");
									if (statusRoll >= 11) {
										dst.getEffects().addPoisonEffect(24, poisonDuration, poisonEffectiveness, srcID);
									}
									else if (statusRoll == 10) {
										dst.getEffects().addPoisonEffect(34, poisonDuration, poisonEffectiveness, srcID);
									}
									else if (statusRoll == 9) {
										dst.getEffects().addPoisonEffect(32, poisonDuration, poisonEffectiveness, srcID);
									}
									else if (statusRoll == 5) {
										dst.getEffects().addPoisonEffect(28, poisonDuration, poisonEffectiveness, srcID);
									}
									else if (statusRoll == 4) {
										dst.getEffects().addPoisonEffect(26, poisonDuration, poisonEffectiveness, srcID);
									}
									else if (statusRoll <= 3) {
										dst.getEffects().addPoisonEffect(31, poisonDuration, poisonEffectiveness, srcID);
									}
								}
							}
							if (diseaseDamage > 0 && !dst.isImmuneToDisease()) {
								if (Dice.roll("2D6") + diseaseDamage >= 10 || dst.isVulnerableToDisease()) {
									dst.getEffects().addDiseaseEffect(39, Dice.roll(diseaseDamage + "D6")*10, Dice.roll("D2") - 1, srcID);
								}
							}
							// Energy drain is a transfer: the attacker gains exactly what the
							// target loses, and without an attacker the target still loses it.
							if (energyDrainDamage > 0 && !dst.isImmuneToEnergyDrain()) {
								if (src != null) {
									src.adjustEnergy(energyDrainDamage);
								}
								dst.adjustEnergy(-energyDrainDamage);
							}
							// Health drain heals the attacker by the drain amount. The drain is
							// also part of combinedDamage, so the target loses it as health below.
							if (healthDrainDamage > 0 && src != null && !dst.isImmuneToHealthDrain()) {
								src.adjustHealth(healthDrainDamage, (string)null, true);
								if (src == Singletons.player && !Singletons.isCasual() && !dst.isCharmed() && !dst.isIllusion()) {
									Statistics.inc(Statistic.VAMPIRE_DRAINS, healthDrainDamage);
								}
								if (src != Singletons.player && dst == Singletons.player && dst.isWolfForm()) {
									src.setLifeLeeched(true);
								}
							}
							// The push direction is the raw offset from attacker to target.
							// getKnockBackLocation decides the destination, and a returned
							// location equal to the target's own tile means no movement.
							if (knockBackDamage > 0 && src != null && !dst.isImmuneToKnockBack()) {
								int xDir = dst.getX() - src.getX();
								int yDir = dst.getY() - src.getY();
								Location knockBackLocation = Singletons.area.getKnockBackLocation(dst, xDir, yDir);
								if (knockBackLocation != null) {
									if (!dst.isImmobile()) {
										// For the player, staying on the same tile counts as a
										// successful reflex save. Otherwise the destination is
										// only stored in the static field and the player is not
										// moved here.
										if (dst == Singletons.player) {
											if (knockBackLocation.x == dst.getX() && knockBackLocation.y == dst.getY()) {
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You sidestep to avoid being knocked back."));
												Statistics.inc(Statistic.REFLEX_SAVES, 1);
												Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Reflex Save"), ColorDefines.ORANGE, dst.getX(), dst.getY(), 1000);
											}
											else {
												Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "You are knocked back."));
												Damage.knockBackLocation = knockBackLocation;
											}
										}
										else {
											// Other creatures are moved right away, and tile entry
											// is processed so that traps or terrain on the new
											// tile take effect.
											if (knockBackLocation.x != dst.getX() || knockBackLocation.y != dst.getY()) {
												if (src == Singletons.player) {
													Singletons.combatLog.println(Localization.getString(StrCat.ActionLogs, "%s is knocked back.", dst.getLocalizedName()));
												}
												dst.setLocation(knockBackLocation.x, knockBackLocation.y);
												Actions.handleTileEntry(dst, knockBackLocation.x, knockBackLocation.y);
											}
										}
									}
								}
							}
							// Corrosion goes through the same armour damage path as heavy physical
							// hits, passing its amount instead of 0.
							if (corrosionDamage > 0) {
								Actions.handleDamageToArmour(src, dst, critical, corrosionDamage);
							}
							// Aurelius infection applies only to the player outside casual mode.
							// Vulnerable players are always infected. Otherwise, once the Aurelius
							// heritage achievement is complete, the chance drops from D6 <= 1 (1
							// in 6) to 2D6 <= 2 (1 in 36) at modifier 0.
							if (aurelius && !Singletons.isCasual() && dst == Singletons.player && !dst.isImmuneToDisease()) {
								bool auraciousAureliusFever = dst.isVulnerableToDisease();
								if (Achievements.isCompleted(Heritage.AURELIUS_FEVER, false)) {
									if (Dice.roll("2D6") <= 2 + Singletons.player.getCriticalFailureModifier()) {
										auraciousAureliusFever = true;
									}
								}
								else if (Dice.roll("D6") <= 1 + Singletons.player.getCriticalFailureModifier()) {
									auraciousAureliusFever = true;
								}
								if (auraciousAureliusFever) {
									if (dst.getEffects().addDiseaseEffect(39, Dice.roll("3D6")*10, Dice.roll("D3") - 1, srcID)) {
										Singletons.player.setCompleted(Player.GameEvent.AURELIUS_FEVER, true);
									}
								}
							}
							// The critical-hit D6 picks one extra effect: 1 to 3 confusion, 4 or 5
							// a disarm attempt, 6 bleeding.
							if (critical && src != null) {
								int criticalRoll = Dice.roll("D6");
								switch (criticalRoll) {
								case 1:
								case 2:
								case 3:
									if (!dst.isImmuneToConfusion()) {
										// Confusion lasts a third of the total damage, halved for
										// the bloodline and halved again for closed armour. For
										// example, 14 damage gives 4, then 2, then 1, and a
										// duration of 0 adds nothing.
										int criticalConfusionDuration = combinedDamage / 3;
										if (dst.hasBloodline(2147483648L)) {
											criticalConfusionDuration /= 2;
										}
										if (combinedDamage == 0) {
											combinedDamage = 1;
										}
										Item armour = dst.getEquippedItem(4);
										if (armour != null) {
											if (armour is Armour) {
												if (((Armour)armour).isClosed()) {
													criticalConfusionDuration /= 2;
												}
											}
										}
										if (criticalConfusionDuration > 0) {
											dst.getEffects().addStatusEffect(49, criticalConfusionDuration, 0, src.getID());
										}
									}
									break;
								case 4:
								case 5:
									if (!dst.isImmuneToDisarm() && Dice.disarmCheck(src, dst)) {
										Actions.disarmItem(src, dst, false);
									}
									break;
								case 6:
									if (!dst.isImmuneToBleed()) {
										// Bleeding rolls (damage/10 + 1) D6 turns, with intensity
										// (damage/5) mod 6. For example, 23 damage gives 3D6 turns
										// at intensity 4.
										int bleedingDuration = Dice.roll((combinedDamage/10+1) + "D6");
										dst.getEffects().addStatusEffect(82, bleedingDuration, (combinedDamage/5)%6, src.getID());
									}
									break;
								default:
									break;
								}
							}
							// Weapon enchant flags under the mask each give a chance at a status.
							// A two-handed melee weapon succeeds on a D6 of 4 or more (half the
							// time); other weapons need 5 or more.
							if (weapon != null) {
								long enchant = weapon.getEnchant();
								if ((enchant & 12712176L) > 0) {
									for (int i = 0; i < Enchants.ENTRIES; i++) {
										int adjustment = weapon.isMelee() && weapon.isTwoHanded() ? 4 : 5;
										long element = BitDefines.BITSL[i];
										if ((enchant & element) > 0) {
											switch (element) {
											case 16:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToBlind()) {
													dst.getEffects().addStatusEffect(46, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 32:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToCharm()) {
													dst.getEffects().addStatusEffect(47, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 64:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToConfusion()) {
													dst.getEffects().addStatusEffect(49, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 128:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToDeafen()) {
													dst.getEffects().addStatusEffect(50, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 2048:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToPolymorph()) {
													dst.getEffects().addStatusEffect(62, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 4096:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToParalysis()) {
													dst.getEffects().addStatusEffect(61, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 8192:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToSilence()) {
													dst.getEffects().addStatusEffect(65, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 16384:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToSleep()) {
													dst.getEffects().addStatusEffect(45, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 32768:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToSlow()) {
													dst.getEffects().addStatusEffect(66, Dice.roll("D6"), 0, src.getID());
												}
												break;
											case 65536:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToCurse()) {
													dst.getEffects().addCurseEffect(14, Dice.roll("2D6")*10, Dice.roll("D3") - 1, src.getID());
												}
												break;
											case 4194304:
												// Instant death needs one point more than the other
												// enchants: 5+ for two-handed melee, 6 for other
												// weapons.
												if (Dice.roll("D6") >= adjustment + 1 && !dst.isImmuneToInstantDeath()) {
													dst.killInstantly(src.getID());
												}
												break;
											case 8388608:
												if (Dice.roll("D6") >= adjustment && !dst.isImmuneToFear()) {
													dst.getEffects().addStatusEffect(44, Dice.roll("D6"), 0, src.getID());
												}
												break;
											}
										}
									}
								}
							}
							// Special arrow heads add fixed-strength statuses with no success
							// roll, subject only to the target's immunities.
							if (arrow != null) {
								if (arrow.isFlaming() && !dst.isImmuneToFire()) {
									dst.getEffects().addStatusEffect(60, Dice.roll("D6"), 5, srcID);
								}
								if (arrow.isFreezing() && !dst.isImmuneToFrost()) {
									dst.getEffects().addStatusEffect(48, Dice.roll("D3+1"), 5, srcID);
								}
								if (arrow.isShocking() && !dst.isImmuneToShock()) {
									dst.getEffects().addStatusEffect(64, Dice.roll("D2"), 5, srcID);
								}
								if (arrow.isKnockout() && !dst.isImmuneToStun()) {
									dst.getEffects().addStatusEffect(67, Dice.roll("D2"), 5, srcID);
								}
							}
						}
						// Health loss happens after all the checks above, which used the target's
						// health before this hit.
						if (combinedDamage > 0) {
							// Health before this hit. The achievement checks compare it with max
							// health to detect one-shot kills from full health.
							int difference = dst.getHealth();
							if (src != null) {
								dst.adjustHealth(-combinedDamage, src.getID());
							}
							else {
								dst.adjustHealth(-combinedDamage);
							}
							if (weapon != null) {
								if (weapon.hasLegendaryEffect("Gaping Wound") && !dst.isImmuneToBleed()) {
									dst.getEffects().addStatusEffect(82, Dice.roll("D6"), src.getLevelModifier(), src.getID());
								}
							}
							// Being hit cuts the durations of effects 12 and 10 by combinedDamage
							// D6 each. A log line is printed only when effect 12 is removed by the
							// cut.
							Effects dstEffects = dst.getEffects();
							Effect healEffect = dstEffects.findEffect(12);
							if (healEffect != null) {
								if (dstEffects.adjustDuration(healEffect, -Dice.roll(combinedDamage + "D6"))) {
									Singletons.combatLog.println(Effects.getRemoveString(dst, 12));
								}
							}
							Effect shieldEffect = dstEffects.findEffect(10);
							if (shieldEffect != null) {
								dstEffects.adjustDuration(shieldEffect, -Dice.roll(combinedDamage + "D6"));
							}
							// The weapon's poison bits are the eleven flags tested below, one
							// effect id each. Duration is D6*10, plus (potency-1)D6*10 when
							// potency is above 1.
							if (weapon != null) {
								long poison = weapon.getPoison();
								if ((poison & 2047L) > 0) {
									int potency = Poisons.getPotency(poison);
									int poisonDuration = Dice.roll("D6")*10;
									if (potency > 1) {
										poisonDuration += Dice.roll((potency-1) + "D6")*10;
									}
									if (!dst.isImmuneToPoison()) {
										if ((poison & 1L) > 0) {
											dst.getEffects().addPoisonEffect(24, poisonDuration, potency, src.getID());
										}
										if ((poison & 2L) > 0) {
											dst.getEffects().addPoisonEffect(25, poisonDuration, potency, src.getID());
										}
										if ((poison & 4L) > 0) {
											dst.getEffects().addPoisonEffect(26, poisonDuration, potency, src.getID());
										}
										if ((poison & 8L) > 0) {
											dst.getEffects().addPoisonEffect(27, poisonDuration, potency, src.getID());
										}
										if ((poison & 16L) > 0) {
											dst.getEffects().addPoisonEffect(28, poisonDuration, potency, src.getID());
										}
										if ((poison & 32L) > 0) {
											dst.getEffects().addPoisonEffect(29, poisonDuration, potency, src.getID());
										}
										if ((poison & 64L) > 0) {
											dst.getEffects().addPoisonEffect(30, poisonDuration, potency, src.getID());
										}
										if ((poison & 128L) > 0) {
											dst.getEffects().addPoisonEffect(31, poisonDuration, potency, src.getID());
										}
										if ((poison & 256L) > 0) {
											dst.getEffects().addPoisonEffect(32, poisonDuration, potency, src.getID());
										}
										if ((poison & 512L) > 0) {
											dst.getEffects().addPoisonEffect(33, poisonDuration, potency, src.getID());
										}
										if ((poison & 1024L) > 0) {
											dst.getEffects().addPoisonEffect(34, poisonDuration, potency, src.getID());
										}
									}
									// Potency decays when 2D6 - potency <= 2. For example, potency
									// 3 decays on 5 or less, 10 chances in 36. At potency 0, a
									// roll of 2 (1 in 36) wipes the poison unless src has
									// Nightshade.
									if (potency > 0) {
										if (Dice.roll("2D6") - potency <= 2) {
											weapon.setPoison(poison, potency-1);
										}
									}
									else if (Dice.roll("2D6") == 2 && !src.hasLegendaryEffect("Nightshade")) {
										weapon.setPoison(0, 0);
										src.processCreatureEvent(new CreatureEvent(20, src, 0));
									}
								}
								// Player-only achievement checks, skipped on killing blows. A
								// full-health target taking damage at least equal to its max
								// health counts as a one-shot.
								if (src == Singletons.player) {
									if (!result.isKillingBlow()) {
										if (weapon.isRanged() && combinedDamage >= 25) {
											Achievements.setCompleted(Challenge.ONE_STRAY_SHOT, true, true);
										}
										if (weapon.isThrown()) {
											if (src.getMainHandItem() != weapon && src.getOffhandItem() != weapon) {
												if (dst.getLevel() >= 10 && difference ==  dst.getMaxHealth() && combinedDamage >= dst.getMaxHealth()) {
													Achievements.setCompleted(Challenge.THE_CURVE_BALL, true, true);
												}
											}
										}
										if (weapon.isMelee()) {
											if (dst as Human != null) {
												if (src.getLevel() == 20 && src.isBearForm()) {
													if (difference == dst.getMaxHealth() && combinedDamage >= dst.getMaxHealth()) {
														Achievements.setCompleted(Heritage.URSUS_HORRIBILIS, true, true);
													}
												}
												if (critical) {
													if (src.getLevel() == 20 && src.isWolfForm()) {
														if (difference == dst.getMaxHealth() && combinedDamage >= dst.getMaxHealth()) {
															Achievements.setCompleted(Heritage.FACE_MUNCHER, true, true);
														}
													}
												}
											}
											if (dst.isMonster()) {
												if (difference == dst.getMaxHealth() && combinedDamage >= dst.getMaxHealth()) {
													Achievements.setCompleted(Challenge.BIGGER_THEY_ARE, true, true);
												}
											}
										}
										// Bearhand is set true when a monster at full health is
										// first hit by a bare fist with an empty off hand, and
										// cleared by any other weapon setup. The kill check at the
										// end reads this flag.
										if (dst as Monster != null) {
											if (difference == dst.getMaxHealth() && weapon == Weapon.FIST && src.getOffhandItem() == null) {
												((Monster)dst).setBearhand(true);
											}
											else if (weapon != Weapon.FIST || src.getOffhandItem() != null) {
												((Monster)dst).setBearhand(false);
											}
										}
									}
								}
								// Serrated bleeding triggers on D6 plus the size modifier reaching
								// 6, with the same duration and intensity formula as the critical
								// bleed.
								if (weapon.isSerrated()) {
									if (Dice.roll("D6") + src.getSizeModifier() >= 6) {
										int bleedingDuration = combinedDamage/10 + 1;
										int repetition = Dice.roll(bleedingDuration + "D6");
										dst.getEffects().addStatusEffect(82, repetition, (combinedDamage/5)%6, src.getID());
									}
								}
							}
							// Rolls one D6 per point of combined damage, adding a turn of the
							// effect on a 6, or on 5 or 6 if the amulet is blessed. For example,
							// 12 damage averages 2 turns, or 4 when blessed.
							if (src != null && src.getEquippedItem(6) != null) {
								Amulet amulet = (Amulet)src.getEquippedItem(6);
								if ((amulet.getEffect() & 8388608L) > 0) {
									int extraCharmDuration = 0;
									for (int i = 0; i < combinedDamage; i++) {
										int charmRoll = Dice.roll("D6");
										if (charmRoll >= 6 || (amulet.isBlessed() && charmRoll >= 5)) {
											extraCharmDuration++;
										}
									}
									if (extraCharmDuration > 0) {
										dst.getEffects().addStatusEffect(47, extraCharmDuration, 0, src.getID());
										if (src == Singletons.player) {
											if (!dst.isImmuneToCharm()) {
												Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Charmed (%d)", extraCharmDuration), ColorDefines.ORANGE, dst.getX(), dst.getY(), 1000);
												SoundDefines.playSound(Sound.Charmed, src);
											}
										}
									}
								}
							}
							// Same per-point roll, driven by the target's own amulet flag. It has
							// no blessing bonus and adds the effect to the target.
							if (src != null && dst.getEquippedItem(6) != null && (((Amulet)dst.getEquippedItem(6)).getEffect() & 134217728L) > 0) {
								int extraCharmDuration = 0;
								for (int i = 0; i < combinedDamage; i++) {
									if (Dice.roll("D6") >= 6) {
										extraCharmDuration++;
									}
								}
								if (extraCharmDuration > 0) {
									dst.getEffects().addStatusEffect(47, extraCharmDuration, 0, src.getID());
									if (src == Singletons.player) {
										if (!dst.isImmuneToCharm()) {
											Singletons.gameScreen.showCombatText(Localization.getString(StrCat.CombatTexts, "Charmed (%d)", extraCharmDuration), ColorDefines.ORANGE, dst.getX(), dst.getY(), 1000);
											SoundDefines.playSound(Sound.Charmed, src);
										}
									}
								}
							}
						}
						// Death bookkeeping runs whether death came from the killing blow or from
						// the health loss above.
						if (dst.isDead()) {
							if (dst == Singletons.player) {
								if (reflected) {
									Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_REFLECTION, Localization.getPronounString(Pronoun.He), Localization.getPronounString(Pronoun.his), unprefixedDstName));
								}
								else if (src != null) {
									if (src.isUnequal() && src.isInstanceOf("mike")) {
										Achievements.setCompleted(Challenge.CLOSE_ENCOUNTER, true, true);
									}
									Singletons.player.setCauseOfDeath(Localization.getString(StrCat.CauseOfDeath, Localization.COD_KILLED_BY, Localization.getPronounString(Pronoun.He), src.getPrefixedName(false)));
								}
							}
							else {
								if (src == Singletons.player) {
									Monster monster = dst as Monster;
									Human human = dst as Human;
									King king = dst as King;
									if (monster != null) {
										if (src.getOffhandItem() == null) {
											if (weapon == Weapon.FIST) {
												if (monster.isBearhand()) {
													Achievements.setCompleted(Challenge.ITCH_BE_SLAPPED, true, true);
												}
											}
										}
									}
									if (result.getChallenge() == 0) {
										Achievements.setCompleted(Challenge.BOTTLED_RAGE, true, true);
									}
									if (human != null) {
										if (dst.getName().CompareTo("Boarstone") == 0) {
											if (src.isTalentKnown(134217728L)) {
												if (weapon != null && weapon.getName() != null) {
													if (weapon.getName().CompareTo("Torquemada") == 0) {
														Achievements.setCompleted(Challenge.FITTING_JUST_US, true, true);
													}
												}
											}
										}
									}
									if (king != null) {
										if (weapon != null && weapon.getLegendaryEffectName() != null) {
											if (weapon.getLegendaryEffectName().CompareTo("Bloody Club") == 0) {
												Achievements.setCompleted(Challenge.THE_SEAL_CLUB, true, true);
											}
										}
									}
									// Critical kills by the player set a global flag that other
									// game logic reads.
									if (critical) {
										GameLogic.headShot = true;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops a single gold pile on a random tile within radius 1 of the creature. Nothing is
		/// dropped when there are no candidate tiles or no coins.
		/// </summary>
		private static void spawnGoldCoins(Creature creature, int coins)
		{
			if (creature != null && coins > 0) {
				List<Location> locations = Singletons.area.getLocationsWithinRadius(creature.getX(), creature.getY(), 1, true, false);
				if (locations != null && locations.Count > 0) {
					// The pile never holds more than 50 coins, whatever the damage was.
					if (coins > 50) {
						coins = 50;
					}
					Item coinPile = Item.createItem("Gold Coin");
					((Coin)coinPile).setItemCount(coins);
					Location loc = locations[Jaldalin.Utils.RNG.random(locations.Count)];
					Actions.checkWaterAndAddItem(coinPile, loc.x, loc.y, null);
					ParticleEffects.showPrefab(loc.x, loc.y, 0, PrefabColor.Arcane, PrefabEffect.Blast, Variation.Default, true);
				}
			}
		}

		/// <summary>
		/// Builds a Result for one weapon hit, optionally with an arrow. modifier is the flat
		/// physical bonus, and talent selects alternate damage rules. Returns null if src, dst or
		/// weapon is null.
		/// </summary>
		public static Result getWeaponDamage(Creature src, Creature dst, Weapon weapon, Arrow arrow, long talent, int modifier, bool critical, bool thrownWeapon = false, bool pairThrown = false)
		{
			if (src != null && dst != null && weapon != null) {
				// An illusion without the given property deals nothing: the Result keeps only the
				// critical flag and zero damage.
				if (src.isIllusion() && !src.getProperty(1125899906842624L)) {
					return new Result(critical);
				}
				bool criticalReflection = false;
				bool partialReflection = false;
				if (src != null) {
					// With the reflection amulet effect on the target, a D6 of 6 reflects fully
					// and a 5 reflects half.
					if (dst.getEquipment().hasAmuletEffect(65536L, false)) {
						int reflectRoll = Dice.roll("D6");
						if (reflectRoll == 6) {
							criticalReflection = true;
						}
						else if (reflectRoll == 5) {
							partialReflection = true;
						}
						else if (((Amulet)dst.getEquippedItem(6)).isBlessed()) {
							if (reflectRoll == 6) {
								criticalReflection = true;
							}
							else if (reflectRoll == 5) {
								partialReflection = true;
							}
						}
						// On full reflection, all resistance lookups below use the attacker as the
						// defender.
						if (criticalReflection) {
							dst = src;
						}
					}
				}
				bool killingBlow = false;
				bool elementalDamage = false;
				int physicalDamage = modifier;
				// Each elemental kind starts at minus the target's resistance, so added damage
				// gives the net value, and a kind with no source clamps to 0 in the Result. For
				// example, resistance 3 and 5 fire gives 2.
				int fireDamage = -dst.getModifiedResistance(src, Resistance.Type.Fire, critical);
				int frostDamage = -dst.getModifiedResistance(src, Resistance.Type.Frost, critical);
				int shockDamage = -dst.getModifiedResistance(src, Resistance.Type.Shock, critical);
				int poisonDamage = -dst.getModifiedResistance(src, Resistance.Type.Poison, critical);
				int diseaseDamage = -dst.getModifiedResistance(src, Resistance.Type.Disease, critical);
				int magicalDamage = -dst.getModifiedResistance(src, Resistance.Type.Magical, critical);
				int energyDrainDamage = 0;
				int healthDrainDamage = 0;
				int knockBackDamage = 0;
				int corrosionDamage = 0;
				int elementalEnchantDamage = 0;
				bool spaceWeapon = false;
				// With no talent given, knowing the listed talent while using a slow weapon
				// applies the same rules as talent 1.
				if (talent == 0 && src.isTalentKnown(134217728L) && weapon.isSlow()) {
					talent = 1L;
				}
				// Talent 256 on a paired throw is an automatic kill unless the target is immune to
				// instant death.
				if (talent == 256L && pairThrown && !dst.isImmuneToInstantDeath()) {
					killingBlow = true;
				}
				// For the listed talents, a positive modifier is rolled as modifier D3 instead of
				// added flat. For example, modifier 4 becomes 4D3, which ranges from 4 to 12.
				if (modifier > 0) {
					if (talent != 0) {
						if (talent == 1L || talent == 128L || talent == 134217728L) {
							physicalDamage = Dice.roll(modifier + "D3");
						}
						else if (talent == 512L) {
							if (src.hasGift(512L)) {
								physicalDamage = Dice.roll(modifier + "D3");
							}
						}
						else if (talent == 2L) {
							if (src.hasGift(524288L)) {
								physicalDamage = Dice.roll(modifier + "D3");
							}
						}
						else if (talent == 32L) {
							// Talent 32 uses the larger of the strength and agility modifiers as
							// the D3 count. A tie leaves the flat modifier.
							spaceWeapon = weapon.getName().CompareTo("Rock") == 0 && src.hasBloodline(1073741824L);
							int strengthModifier = src.getStrengthModifier(spaceWeapon);
							int agilityModifier = src.getAgilityModifier(spaceWeapon);
							if (strengthModifier > agilityModifier) {
								if (strengthModifier > 0) {
									physicalDamage = Dice.roll(strengthModifier + "D3");
								}
							}
							else if (agilityModifier > strengthModifier) {
								if (agilityModifier > 0) {
									physicalDamage = Dice.roll(agilityModifier + "D3");
								}
							}
						}
					}
				}
				// Physical resistance is subtracted only after all physical sources are summed, so
				// the reductions below apply to the whole total.
				int physicalResistance = dst.getModifiedResistance(src, Resistance.Type.Physical, critical);
				bool huntingIsUnfulfilling = dst.hasBloodline(2L);
				// Crushing hits halve resistance on a D6 of 5 or more. Targets with bloodline 2
				// need a 6.
				if (weapon.isCrushing() || spaceWeapon) {
					if (Dice.roll("D6") >= (huntingIsUnfulfilling ? 6 : 5)) {
						physicalResistance /= 2;
					}
				}
				// Piercing ignores resistance on a 6. Targets with bloodline 2 also need a second
				// D6 of 4 or more.
				if (weapon.isPiercing()) {
					if (Dice.roll("D6") >= 6) {
						if (!huntingIsUnfulfilling || Dice.roll("D6") >= 4) {
							physicalResistance = 0;
						}
					}
				}
				if (weapon.getDamage() != null) {
					// When the weapon is thrown, its own damage counts only if it is a throwing
					// weapon.
					if (!thrownWeapon || weapon.isThrown()) {
						Damage damageStats = weapon.getDamage();
						int innateDamage = damageStats.getDamage();
						// A damaged weapon loses one point of innate damage.
						if (weapon.isDamaged()) {
							innateDamage--;
						}
						// These talents multiply both the flat bonus and the innate roll: triple
						// with a blessed amulet effect or six Dragonhide pieces, double otherwise.
						if (talent == 2048L || talent == 134217728L) {
							Item amulet = src.getEquippedItem(6);
							if ((amulet != null && amulet.isBlessed() && (((Amulet)amulet).getEffect() & 131072L) > 0) || src.getSetItemCount("Dragonhide") >= 6) {
								physicalDamage *= 3;
								innateDamage *= 3;
							}
							else {
								physicalDamage *= 2;
								innateDamage *= 2;
							}
						}
						// Slashing doubles the innate roll on a D6 of 5 or more (6 for bloodline
						// 2), but only while resistance is below half the modifier.
						if (weapon.isSlashing()) {
							if (Dice.roll("D6") >= (huntingIsUnfulfilling ? 6 : 5) && physicalResistance < modifier/2) {
								innateDamage *= 2;
							}
						}
						if (damageStats.isPhysical()) {
							physicalDamage += innateDamage;
						}
						// A kind mixed with physical or magical adds half the innate roll. A
						// purely elemental weapon instead absorbs the physical bonus into that
						// element. For example, a pure fire weapon with innate 6 and physical 3
						// adds 9 fire and later has 0 physical.
						if (damageStats.isFire()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								fireDamage += innateDamage/2;
							}
							else if (physicalDamage > 0) {
								fireDamage += innateDamage + physicalDamage;
								elementalDamage = true;
							}
							else {
								fireDamage += innateDamage;
							}
						}
						if (damageStats.isFrost()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								frostDamage += innateDamage/2;
							}
							else if (physicalDamage > 0) {
								frostDamage += innateDamage + physicalDamage;
								elementalDamage = true;
							}
							else {
								frostDamage += innateDamage;
							}
						}
						if (damageStats.isShock()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								shockDamage += innateDamage/2;
							}
							else if (physicalDamage > 0) {
								shockDamage += innateDamage + physicalDamage;
								elementalDamage = true;
							}
							else {
								shockDamage += innateDamage;
							}
						}
						if (damageStats.isPoison()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								poisonDamage += innateDamage/2;
							}
							else if (physicalDamage > 0) {
								poisonDamage += innateDamage + physicalDamage;
								elementalDamage = true;
							}
							else {
								poisonDamage += innateDamage;
							}
						}
						if (damageStats.isDisease()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								diseaseDamage += innateDamage/2;
							}
							else if (physicalDamage > 0) {
								diseaseDamage += innateDamage + physicalDamage;
								elementalDamage = true;
							}
							else {
								diseaseDamage += innateDamage;
							}
						}
						// Magical is halved only when mixed with physical, since here it is the
						// other half of the pair.
						if (damageStats.isMagical()) {
							if (damageStats.isPhysical()) {
								magicalDamage += innateDamage/2;
							}
							else if (physicalDamage > 0) {
								magicalDamage += innateDamage + physicalDamage;
								elementalDamage = true;
							}
							else {
								magicalDamage += innateDamage;
							}
						}
						if (damageStats.drainsEnergy()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								energyDrainDamage += innateDamage/2;
							}
							else {
								energyDrainDamage += innateDamage;
							}
						}
						if (damageStats.drainsHealth()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								healthDrainDamage += innateDamage/2;
							}
							else {
								healthDrainDamage += innateDamage;
							}
						}
						if (damageStats.knocksBack()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								knockBackDamage += innateDamage/2;
							}
							else {
								knockBackDamage += innateDamage;
							}
						}
						if (damageStats.isCorrosive()) {
							if (damageStats.isPhysical() || damageStats.isMagical()) {
								corrosionDamage += innateDamage/2;
							}
							else {
								corrosionDamage += innateDamage;
							}
							// Corrosion also adds the wielder's unmodified strength modifier.
							corrosionDamage += src.getStrengthModifier(false);
						}
						// Any element that absorbed the physical bonus zeroes physical, so the
						// bonus is not counted twice.
						if (elementalDamage) {
							physicalDamage = 0;
						}
					}
				}
				// Arrow damage adds its full innate roll to every kind it carries, without the
				// half split the weapon uses.
				if (arrow != null) {
					if (arrow.getDamage() != null) {
						Damage arrowDamage = arrow.getDamage();
						int innateDamage = arrowDamage.getDamage();
						// Any arrow has a one in six chance to ignore physical resistance, with
						// the same second roll for bloodline 2 targets.
						if (Dice.roll("D6") == 6) {
							if (!huntingIsUnfulfilling || Dice.roll("D6") >= 4) {
								physicalResistance = 0;
							}
						}
						if (arrowDamage.isPhysical()) {
							physicalDamage += innateDamage;
						}
						if (arrowDamage.isFire()) {
							fireDamage += innateDamage;
						}
						if (arrowDamage.isFrost()) {
							frostDamage += innateDamage;
						}
						if (arrowDamage.isShock()) {
							shockDamage += innateDamage;
						}
						if (arrowDamage.isPoison()) {
							poisonDamage += innateDamage;
						}
						if (arrowDamage.isDisease()) {
							diseaseDamage += innateDamage;
						}
						if (arrowDamage.isMagical()) {
							magicalDamage += innateDamage;
						}
						if (arrowDamage.drainsEnergy()) {
							energyDrainDamage += innateDamage;
						}
						if (arrowDamage.drainsHealth()) {
							healthDrainDamage += innateDamage;
						}
						if (arrowDamage.knocksBack()) {
							knockBackDamage += innateDamage;
						}
						if (arrowDamage.isCorrosive()) {
							corrosionDamage += innateDamage;
						}
						if (critical) {
							if (arrow.hasLegendaryEffect("Holy Bolt")) {
								if (dst.isUndead() || dst.isDaemon()) {
									magicalDamage += Dice.roll("3D6");
								}
							}
						}
					}
				}
				// Against daemons, this item scales physical by 1.5, truncated. For example, 7
				// becomes 10.
				if (src.getItemArray().contains("Glove of Liberalism", -1)) {
					if (dst.isDaemon()) {
						physicalDamage = (int)(physicalDamage*1.5);
					}
				}
				// Rocks fired with this slingshot convert all physical damage so far to magical.
				// Physical resistance is subtracted afterwards from the 0 that remains.
				if (weapon.getName().CompareTo("Rock") == 0) {
					if (src.getItemArray().contains("Mad Torque Slingshot", -1)) {
						magicalDamage += physicalDamage;
						physicalDamage = 0;
					}
				}
				if (critical) {
					if (weapon.hasLegendaryEffect("Holy Wrath")) {
						if (dst.isUndead() || dst.isDaemon()) {
							magicalDamage += Dice.roll("6D6");
						}
					}
				}
				// Physical can go negative here. The Result setter clamps it to 0, but enchant
				// bonuses added below still count against the negative value.
				physicalDamage -= physicalResistance;
				int randomEnchantDrain = 0;
				long enchant = weapon.getEnchant();
				// Enchant bonuses under this mask add to the damage kinds. A two-handed melee
				// weapon rolls each bonus twice.
				if ((enchant & 138282752L) > 0) {
					for (int i = 0; i < Enchants.ENTRIES; i++) {
						long element = BitDefines.BITSL[i];
						if ((enchant & element) > 0) {
							switch (element)
							{
							case 256:
								if (!dst.isImmuneToEnergyDrain()) {
									if (weapon.isMelee() && weapon.isTwoHanded()) {
										energyDrainDamage++;
									}
									energyDrainDamage++;
								}
								break;
							case 1024:
								if (!dst.isImmuneToHealthDrain()) {
									if (weapon.isMelee() && weapon.isTwoHanded()) {
										healthDrainDamage += Dice.roll("D2");
									}
									healthDrainDamage += Dice.roll("D2");
								}
								break;
							case 134217728:
								if (weapon.isMelee() && weapon.isTwoHanded()) {
									physicalDamage += Dice.roll("D3");
								}
								physicalDamage += Dice.roll("D3");
								break;
							case 131072:
								if (weapon.isMelee() && weapon.isTwoHanded()) {
									diseaseDamage += Dice.roll("D6");
								}
								diseaseDamage += Dice.roll("D6");
								break;
							case 262144:
								if (weapon.isMelee() && weapon.isTwoHanded()) {
									poisonDamage += Dice.roll("D6");
								}
								poisonDamage += Dice.roll("D6");
								break;
							case 524288:
								// Each elemental enchant rolls D6, plus D6 for two-handed melee
								// and D6 for the matching fragment. The sum goes into its element
								// and into the total used for the achievement.
								randomEnchantDrain = Dice.roll("D6");
								if (weapon.isMelee() && weapon.isTwoHanded()) {
									randomEnchantDrain += Dice.roll("D6");
								}
								if (src.getItemArray().contains("Fragment of Volcanus", -1)) {
									randomEnchantDrain += Dice.roll("D6");
								}
								elementalEnchantDamage += randomEnchantDrain;
								fireDamage += randomEnchantDrain;
								break;
							case 1048576:
								randomEnchantDrain = Dice.roll("D6");
								if (weapon.isMelee() && weapon.isTwoHanded()) {
									randomEnchantDrain += Dice.roll("D6");
								}
								if (src.getItemArray().contains("Fragment of Aquarius", -1)) {
									randomEnchantDrain += Dice.roll("D6");
								}
								elementalEnchantDamage += randomEnchantDrain;
								frostDamage += randomEnchantDrain;
								break;
							case 2097152:
								randomEnchantDrain = Dice.roll("D6");
								if (weapon.isMelee() && weapon.isTwoHanded()) {
									randomEnchantDrain += Dice.roll("D6");
								}
								if (src.getItemArray().contains("Fragment of Aetherus", -1)) {
									randomEnchantDrain += Dice.roll("D6");
								}
								elementalEnchantDamage += randomEnchantDrain;
								shockDamage += randomEnchantDrain;
								break;
							case 512:
								if (!dst.isImmuneToKnockBack()) {
									if (weapon.isMelee() && weapon.isTwoHanded()) {
										knockBackDamage++;
									}
									knockBackDamage++;
								}
								break;
							default:
								break;
							}
						}
					}
				}
				// The setters clamp every kind at 0. The weapon and arrow are stored so that
				// applyDamageEffects can run their on-hit effects.
				Result result = new Result(critical);
				result.setReflected(criticalReflection);
				result.setPartially(partialReflection);
				result.setKillingBlow(killingBlow);
				result.setPhysicalDamage(physicalDamage);
				result.setMagicalDamage(magicalDamage);
				result.setDiseaseDamage(diseaseDamage);
				result.setPoisonDamage(poisonDamage);
				result.setFireDamage(fireDamage);
				result.setFrostDamage(frostDamage);
				result.setShockDamage(shockDamage);
				result.setEnergyDrainDamage(energyDrainDamage);
				result.setHealthDrainDamage(healthDrainDamage);
				result.setKnockBackDamage(knockBackDamage);
				result.setCorrosionDamage(corrosionDamage);
				result.setWeapon(weapon);
				result.setArrow(arrow);
				// Any positive physical damage from a non-fist weapon marks the PANDAMONIUM_FAILED
				// game event. Enchant elemental damage of 25 or more in one hit completes
				// ITS_ELEMENTARY.
				if (src == Singletons.player) {
					if (physicalDamage > 0) {
						if (weapon != Weapon.FIST) {
							Singletons.player.setCompleted(Player.GameEvent.PANDAMONIUM_FAILED, true);
						}
					}
					if (elementalEnchantDamage >= 25) {
						Achievements.setCompleted(Challenge.ITS_ELEMENTARY, true, true);
					}
				}
				Jaldalin.Utils.Debugger.debug(result.ToString());
				return result;
			}
			return null;
		}

		/// <summary>
		/// Builds a Result for damage with no attacker, such as traps or terrain, and carries the
		/// Aurelius flag. Returns null if dst or damage is null.
		/// </summary>
		public static Result getEnvironmentalDamage(Creature dst, Damage damage, bool critical = false)
		{
			if (dst != null && damage != null) {
				bool killingBlow = false;
				// Unlike weapon hits, physical resistance here is folded in at the start, like the
				// other kinds.
				int physicalDamage = -dst.getModifiedPhysicalResistance(critical);
				int fireDamage = -dst.getModifiedFireResistance(critical);
				int frostDamage = -dst.getModifiedFrostResistance(critical);
				int shockDamage = -dst.getModifiedShockResistance(critical);
				int poisonDamage = -dst.getModifiedPoisonResistance(critical);
				int diseaseDamage = -dst.getModifiedDiseaseResistance(critical);
				int magicalDamage = -dst.getModifiedMagicalResistance(critical);
				int energyDrainDamage = 0;
				int healthDrainDamage = 0;
				int knockBackDamage = 0;
				int corrosionDamage = 0;
				// One roll is shared by all kinds, and the same half split applies as for weapons,
				// but with no physical absorption.
				int innateDamage = damage.getDamage();
				if (damage.isPhysical()) {
					physicalDamage += innateDamage;
				}
				if (damage.isFire()) {
					if (damage.isPhysical() || damage.isMagical()) {
						fireDamage += innateDamage/2;
					}
					else {
						fireDamage += innateDamage;
					}
				}
				if (damage.isFrost()) {
					if (damage.isPhysical() || damage.isMagical()) {
						frostDamage += innateDamage/2;
					}
					else {
						frostDamage += innateDamage;
					}
				}
				if (damage.isShock()) {
					if (damage.isPhysical() || damage.isMagical()) {
						shockDamage += innateDamage/2;
					}
					else {
						shockDamage += innateDamage;
					}
				}
				if (damage.isPoison()) {
					if (damage.isPhysical() || damage.isMagical()) {
						poisonDamage += innateDamage/2;
					}
					else {
						poisonDamage += innateDamage;
					}
				}
				if (damage.isDisease()) {
					if (damage.isPhysical() || damage.isMagical()) {
						diseaseDamage += innateDamage/2;
					}
					else {
						diseaseDamage += innateDamage;
					}
				}
				if (damage.isMagical()) {
					if (damage.isPhysical()) {
						magicalDamage += innateDamage/2;
					}
					else {
						magicalDamage += innateDamage;
					}
				}
				if (damage.drainsEnergy()) {
					if (damage.isPhysical() || damage.isMagical()) {
						energyDrainDamage += innateDamage/2;
					}
					else {
						energyDrainDamage += innateDamage;
					}
				}
				if (damage.drainsHealth()) {
					if (damage.isPhysical() || damage.isMagical()) {
						healthDrainDamage += innateDamage/2;
					}
					else {
						healthDrainDamage += innateDamage;
					}
				}
				if (damage.knocksBack()) {
					if (damage.isPhysical() || damage.isMagical()) {
						knockBackDamage += innateDamage/2;
					}
					else {
						knockBackDamage += innateDamage;
					}
				}
				if (damage.isCorrosive()) {
					if (damage.isPhysical() || damage.isMagical()) {
						corrosionDamage += innateDamage/2;
					}
					else {
						corrosionDamage += innateDamage;
					}
				}
				// In casual mode the player takes half of each kind, rounded up. For example, 5
				// becomes 2 + 1 = 3, and 1 stays 1.
				if (Singletons.isCasual() && dst == Singletons.player) {
					if (physicalDamage > 1) {
						physicalDamage = physicalDamage/2 + physicalDamage%2;
					}
					if (magicalDamage > 1) {
						magicalDamage = magicalDamage/2 + magicalDamage%2;
					}
					if (diseaseDamage > 1) {
						diseaseDamage = diseaseDamage/2 + diseaseDamage%2;
					}
					if (poisonDamage > 1) {
						poisonDamage = poisonDamage/2 + poisonDamage%2;
					}
					if (fireDamage > 1) {
						fireDamage = fireDamage/2 + fireDamage%2;
					}
					if (frostDamage > 1) {
						frostDamage = frostDamage/2 + frostDamage%2;
					}
					if (shockDamage > 1) {
						shockDamage = shockDamage/2 + shockDamage%2;
					}
					if (energyDrainDamage > 1) {
						energyDrainDamage = energyDrainDamage/2 + energyDrainDamage%2;
					}
					if (healthDrainDamage > 1) {
						healthDrainDamage = healthDrainDamage/2 + healthDrainDamage%2;
					}
					if (knockBackDamage > 1) {
						knockBackDamage = knockBackDamage/2 + knockBackDamage%2;
					}
					if (corrosionDamage > 1) {
						corrosionDamage = corrosionDamage/2 + corrosionDamage%2;
					}
				}
				Result result = new Result(critical);
				result.setKillingBlow(killingBlow);
				// Ethereal targets take no physical from the environment; the field keeps its
				// default of 0.
				if (!dst.isEthereal()) {
					result.setPhysicalDamage(physicalDamage);
				}
				result.setMagicalDamage(magicalDamage);
				result.setDiseaseDamage(diseaseDamage);
				result.setPoisonDamage(poisonDamage);
				result.setFireDamage(fireDamage);
				result.setFrostDamage(frostDamage);
				result.setShockDamage(shockDamage);
				result.setEnergyDrainDamage(energyDrainDamage);
				result.setHealthDrainDamage(healthDrainDamage);
				result.setKnockBackDamage(knockBackDamage);
				result.setCorrosionDamage(corrosionDamage);
				result.setAurelius(damage.isAurelius());
				return result;
			}
			return null;
		}

		/// <summary>
		/// Carries the outcome of one hit between the damage builders and applyDamageEffects. All
		/// damage fields are non-negative once set through the setters.
		/// </summary>
		public class Result
		{
			private bool critical;
			private bool reflected;
			private bool partially;
			private bool killingBlow;
			private int physicalDamage;
			private int magicalDamage;
			private int diseaseDamage;
			private int poisonDamage;
			private int fireDamage;
			private int frostDamage;
			private int shockDamage;
			private int energyDrainDamage;
			private int healthDrainDamage;
			private int knockBackDamage;
			private int corrosionDamage;
			private bool aurelius;
			private Challenge challenge;
			private Weapon weapon;
			private Arrow arrow;

			/// <summary>
			/// The challenge defaults to UNDEFINED. The death check in applyDamageEffects reads it
			/// back through getChallenge.
			/// </summary>
			public Result()
			{
				challenge = Challenge.UNDEFINED;
			}

			public Result(bool critical)
			{
				this.critical = critical;
				challenge = Challenge.UNDEFINED;
			}

			public override string ToString()
			{
				return "Result (critical=" + critical + ", reflected=" + reflected + ", partially=" + partially + ", killingBlow=" + killingBlow + ", physicalDamage=" + physicalDamage + ", magicalDamage=" + magicalDamage + ", diseaseDamage=" + diseaseDamage + ", poisonDamage=" + poisonDamage + ", fireDamage=" + fireDamage + ", frostDamage=" + frostDamage + ", shockDamage=" + shockDamage + ", energyDrainDamage=" + energyDrainDamage + ", healthDrainDamage=" + healthDrainDamage + ", knockBackDamage=" + knockBackDamage + ", corrosionDamage=" + corrosionDamage + ", aurelius=" + aurelius + ", challenge=" + challenge + ", weapon=" + weapon + ", arrow=" + arrow + ")";
			}

			public bool isCritical()
			{
				return this.critical;
			}

			public bool isReflected()
			{
				return this.reflected;
			}

			public bool isPartially()
			{
				return this.partially;
			}

			public bool isKillingBlow()
			{
				return this.killingBlow;
			}

			public int getPhysicalDamage()
			{
				return this.physicalDamage;
			}

			public int getMagicalDamage()
			{
				return this.magicalDamage;
			}

			public int getDiseaseDamage()
			{
				return this.diseaseDamage;
			}

			public int getPoisonDamage()
			{
				return this.poisonDamage;
			}

			public int getFireDamage()
			{
				return this.fireDamage;
			}

			public int getFrostDamage()
			{
				return this.frostDamage;
			}

			public int getShockDamage()
			{
				return this.shockDamage;
			}

			public int getEnergyDrainDamage()
			{
				return this.energyDrainDamage;
			}

			public int getHealthDrainDamage()
			{
				return this.healthDrainDamage;
			}

			public int getKnockBackDamage()
			{
				return this.knockBackDamage;
			}

			public int getCorrosionDamage()
			{
				return this.corrosionDamage;
			}

			public bool isAurelius()
			{
				return this.aurelius;
			}

			public Challenge getChallenge()
			{
				return this.challenge;
			}

			public Weapon getWeapon()
			{
				return this.weapon;
			}

			public Arrow getArrow()
			{
				return this.arrow;
			}

			/// <summary>
			/// Energy drain, knock back and corrosion are left out because they are not health
			/// loss. applyDamageEffects recomputes the same sum after its adjustments.
			/// </summary>
			public int getCombinedDamage()
			{
				return physicalDamage + magicalDamage + diseaseDamage + poisonDamage + fireDamage + frostDamage + shockDamage + healthDrainDamage;
			}

			public void setCritical(bool critical)
			{
				this.critical = critical;
			}

			public void setReflected(bool reflected)
			{
				this.reflected = reflected;
			}

			public void setPartially(bool partially)
			{
				this.partially = partially;
			}

			public void setKillingBlow(bool killingBlow)
			{
				this.killingBlow = killingBlow;
			}

			/// <summary>
			/// Every damage setter clamps negatives to 0, so net-negative values after resistance
			/// mean no damage of that kind.
			/// </summary>
			public void setPhysicalDamage(int damage)
			{
				this.physicalDamage = damage > 0 ? damage : 0;
			}

			public void setFireDamage(int damage)
			{
				this.fireDamage = damage > 0 ? damage : 0;
			}

			public void setFrostDamage(int damage)
			{
				this.frostDamage = damage > 0 ? damage : 0;
			}

			public void setShockDamage(int damage)
			{
				this.shockDamage = damage > 0 ? damage : 0;
			}

			public void setPoisonDamage(int damage)
			{
				this.poisonDamage = damage > 0 ? damage : 0;
			}

			public void setDiseaseDamage(int damage)
			{
				this.diseaseDamage = damage > 0 ? damage : 0;
			}

			public void setMagicalDamage(int damage)
			{
				this.magicalDamage = damage > 0 ? damage : 0;
			}

			public void setEnergyDrainDamage(int damage)
			{
				this.energyDrainDamage = damage > 0 ? damage : 0;
			}

			public void setHealthDrainDamage(int damage)
			{
				this.healthDrainDamage = damage > 0 ? damage : 0;
			}

			public void setKnockBackDamage(int damage)
			{
				this.knockBackDamage = damage > 0 ? damage : 0;
			}

			public void setCorrosionDamage(int damage)
			{
				this.corrosionDamage = damage > 0 ? damage : 0;
			}

			public void setAurelius(bool state)
			{
				this.aurelius = state;
			}

			public void setChallenge(Challenge challenge)
			{
				this.challenge = challenge;
			}

			public void setWeapon(Weapon weapon)
			{
				this.weapon = weapon;
			}

			public void setArrow(Arrow arrow)
			{
				this.arrow = arrow;
			}

			/// <summary>
			/// Halves every kind with integer division, so 5 becomes 2 and 1 becomes 0. It also
			/// clears the flag so the Result is not reflected a second time.
			/// </summary>
			public void applyPartialReflection()
			{
				partially = false;
				physicalDamage /= 2;
				magicalDamage /= 2;
				diseaseDamage /= 2;
				poisonDamage /= 2;
				fireDamage /= 2;
				frostDamage /= 2;
				shockDamage /= 2;
				energyDrainDamage /= 2;
				healthDrainDamage /= 2;
				knockBackDamage /= 2;
				corrosionDamage /= 2;
			}
		}
	}
}
