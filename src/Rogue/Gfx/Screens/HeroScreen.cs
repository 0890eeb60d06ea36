/*
 * Runs the hero creation screen. It has a name input, paired gender toggles, appearance selectors
 * that drive a live creature preview, a four-ability point-buy, unlockable item heritages, and a
 * casual mode that swaps the point-buy for a class picker. Every widget reports to
 * handleInputEvent, which updates the shared preview creature, recomputes ability ranges from
 * countRemaining and steers keyboard and gamepad focus. clearChallengeRewards rebuilds the option
 * lists cloakStyles, cloakColors, titleRewards and bloodlines from achievements, and selections
 * are mapped through those lists when restored or read. setVisible restores the last draft through
 * loadCharacter or falls back to defaults, and getPlayer turns the widget state into a Player,
 * writing the draft back through saveCharacter on success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Jaldalin;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue.Logic;
using Rogue.Logic.Creatures;
using Rogue.Gfx.Anims;

namespace Rogue.Gfx.Screens {
	/**
	 * The hero creation screen.
	 */
	public class HeroScreen : LayerAnim, InputListener {
		/// <summary>
		/// Holds the hero name; each TEXT_TYPED event on it reruns capitalizeName and then
		/// enableAcceptButton, so the text is always normalised before the accept check reads it.
		/// </summary>
		private InputAnim heroNameInput;
		/// <summary>
		/// The two gender toggles act as a pair: every handler and showMale/FemaleAbilities checks
		/// one and unchecks the other, and only femaleSignBox is read when gender matters for
		/// ranges, saving or the built Player.
		/// </summary>
		private GenderAnim maleSignBox;
		private GenderAnim femaleSignBox;
		/// <summary>
		/// Preview-only creature shown by creatureAnim; appearance selections are applied to it
		/// immediately, while getPlayer builds a separate Player from the widget values.
		/// </summary>
		private Creature creature;
		private CreatureAnim creatureAnim;
		/// <summary>
		/// The base color, hair style and hair color selectors are cast straight to ShirtColor,
		/// HairStyle and HairColor, so an option's position is its enum value.
		/// </summary>
		private SelectAnim baseColorField;
		private SelectAnim hairStyleField;
		private SelectAnim hairColorField;
		/// <summary>
		/// The cloak selectors index into cloakStyles and cloakColors rather than the enums,
		/// because which options exist depends on completed challenges.
		/// </summary>
		private SelectAnim cloakStyleField;
		private SelectAnim cloakColorField;
		/// <summary>
		/// Index i of this field shows titleRewards[i]; index 0 is never applied as a title by
		/// getPlayer or saveCharacter.
		/// </summary>
		private SelectAnim heroTitleField;
		/// <summary>
		/// Index i maps to bloodlines[i]; index 0 means no bloodline and is skipped when heritages
		/// are collected or saved.
		/// </summary>
		private SelectAnim bloodlineField;
		/// <summary>
		/// Container for the four ability ranges and the points-remaining text, hidden as a whole
		/// while casual mode is on.
		/// </summary>
		private LayerAnim abilityLayer;
		/// <summary>
		/// The four values are summed against a budget of 28 by countRemaining, which feeds both
		/// the remaining label and the accept check.
		/// </summary>
		private RangeAnim strengthRange, agilityRange, staminaRange, charismaRange;
		/// <summary>
		/// Shows the latest countRemaining result, refreshed by setMaleAbilityRanges and
		/// setFemaleAbilityRanges.
		/// </summary>
		private TextAnim remainingText;
		private ButtonAnim acceptButton;
		/// <summary>
		/// When checked, casual mode is on: a class choice from casualClassField replaces the
		/// point-buy, and getPlayer overwrites the ability values with that class's preset.
		/// </summary>
		private CheckBoxAnim casualCheckBox;
		/// <summary>
		/// Its label reads either "Select rogue" or "Logout" depending on whether the client is
		/// offline, chosen each time the screen is shown.
		/// </summary>
		private ButtonAnim logoutButton;
		/// <summary>
		/// Container for the item reward checkboxes, hidden in casual mode so heritage choices are
		/// only offered with the point-buy.
		/// </summary>
		private LayerAnim heritageLayer;
		/// <summary>
		/// Parallel to ITEM_REWARDS: checkbox i stands for ITEM_REWARDS[i], and the saved heritages
		/// string uses the same positions.
		/// </summary>
		private CheckBoxAnim[] itemRewards;
		/// <summary>
		/// Each entry pairs a localization key for its checkbox label with the heritage it grants.
		/// The array order fixes the checkbox positions and the character positions in the saved
		/// heritages string, so reordering would change which item a stored '1' refers to.
		/// </summary>
		private static ItemReward[] ITEM_REWARDS = new ItemReward[]{
													 new ItemReward("Wizard's staff", Heritage.WIZARD_STAFF),
													 new ItemReward("Bow and arrows", Heritage.BOW_AND_ARROWS),
													 new ItemReward("Throwing knives", Heritage.THROWING_KNIVES),
													 new ItemReward("Sword and buckler", Heritage.SWORD_AND_BUCKLER),
													 new ItemReward("Leather armour set", Heritage.LEATHER_ARMOUR_SET),
													 new ItemReward("Potion of antidote", Heritage.POTION_OF_ANTIDOTE),
													 new ItemReward("Potion of healing", Heritage.POTION_OF_HEALING),
													 new ItemReward("Common literacy", Heritage.COMMON_LITERACY),
													 new ItemReward("Dog companion", Heritage.CANIS_WOOFUS)};
		/// <summary>
		/// Shows either the casual-mode summary or the description of the chosen class, only while
		/// casual mode is on.
		/// </summary>
		private TextAreaAnim casualTextArea;
		/// <summary>
		/// Its selected index is cast straight to Player.HeroType in getPlayer and getClassDesc,
		/// and saved as the herotype attribute.
		/// </summary>
		private SelectAnim casualClassField;
		/// <summary>
		/// Null while the cloak challenge is not completed; otherwise the unlocked styles in
		/// selector order, with None always first.
		/// </summary>
		private List<CloakStyle> cloakStyles;
		private List<CloakColor> cloakColors;
		/// <summary>
		/// Comes from Achievements.getTitleRewards and doubles as the selector's display data, so
		/// the shown text and the applied title are the same string.
		/// </summary>
		private List<string> titleRewards;
		/// <summary>
		/// Comes from Achievements.getBloodlines; clearChallengeRewards builds one localized label
		/// per entry it recognises.
		/// </summary>
		private List<Heritage> bloodlines;
		/// <summary>
		/// Localization keys for the casual class picker. A position is also the HeroType value
		/// passed on, so this order must stay in step with Player.HeroType. Index 0 is the "Select
		/// Class" placeholder, and loadCharacter restores only herotype values 1 to 7.
		/// </summary>
		private static string[] CLASS_NAMES = new string[]{
													 "Select Class",
													 "Warrior",
													 "Archer",
													 "Assassin",
													 "Paladin",
													 "Wizard",
													 "Warlock",
													 "Rogue"};

		// Constructor.
		public HeroScreen()
			: base("HeroScreen", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft) {
			// Runs before any field is built; with false the override only calls the base method
			// and stops music, so it touches no widget fields.
			setVisible(false);

			ImageAnim titleImage = new ImageAnim("TitleImage", ImageDefines.getScreenTitles(), 0, -360, 1, 10, AnimObject.Align.Center);
			titleImage.setImageIndex(0, 0, 0);
			addChild(titleImage);

			// The name input sits centred 200 units above the middle, with the gender boxes on
			// either side at the same height.
			heroNameInput = new InputAnim("HeroNameInput", null, 0, -200, 320, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			// Every interactive widget below is registered the same way, so all clicks, keys and
			// focus moves land in handleInputEvent.
			heroNameInput.addInputListener(this);
			heroNameInput.setEnabled(true);
			addChild(heroNameInput);

			// Added as a child of the input rather than the screen so the label stays 40 units
			// above it wherever the input is placed.
			TextAnim heroNameText = new TextAnim("HeroNameLabel", 0, -40, Localization.getString(StrCat.HeroScreen, "Name"), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.Top);
			heroNameText.setTintColor(ColorDefines.ORANGE);
			heroNameInput.addChild(heroNameText);

			maleSignBox = new GenderAnim("MaleSignBox", "rogue/images/interface/genders", -192, -200, AnimObject.Align.Center, false);
			maleSignBox.addInputListener(this);
			addChild(maleSignBox);

			femaleSignBox = new GenderAnim("FemaleSignBox", "rogue/images/interface/genders", 200, -200, AnimObject.Align.Center, true);
			femaleSignBox.addInputListener(this);
			addChild(femaleSignBox);

			// Shared x position for the preview and its selector column; it is smaller on RETINA
			// because the whole screen is scaled by 1.5 at the end of the constructor.
			int creatureX = Singletons.RETINA ? -420 : -500;

			// A throwaway Player with no name, no heritages and the NormalRogue type, used only so
			// creatureAnim has something to draw.
			creature = new Player(null, new List<Heritage>(), Player.HeroType.NormalRogue);
			// Clears equipped slot 0 on the preview so it is drawn without whatever the Player
			// constructor puts there.
			creature.setEquippedItem(0, null);

			// The preview sits at the top of the selector column, 170 units above the first
			// selector.
			creatureAnim = new CreatureAnim("HeroViewer", creatureX, -300, AnimObject.Align.Center);
			// Enlarged by 1.5 on RETINA.
			creatureAnim.setBaseScale(Singletons.RETINA ? 1.5f : 1F);
			creatureAnim.setAnimScale(1F);
			creatureAnim.setCreature(creature);
			addChild(creatureAnim);

			// The selectors stack 60 units apart down the column: base color at -130, then -70,
			// -10, 50, 110, 170 and bloodline at 230.
			baseColorField = new SelectAnim("BaseColor", null, creatureX, -130, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			// Eight copies of the same label give eight options that all read alike; the preview
			// creature is what shows the difference between them.
			baseColorField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Base Color"), 8), 0);
			baseColorField.setTintColor(ColorDefines.ORANGE);
			baseColorField.addInputListener(this);
			addChild(baseColorField);

			hairStyleField = new SelectAnim("HairStyle", null, creatureX, -70, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			hairStyleField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Hair Style"), 8), 0);
			hairStyleField.setTintColor(ColorDefines.ORANGE);
			hairStyleField.addInputListener(this);
			addChild(hairStyleField);

			hairColorField = new SelectAnim("HairColor", null, creatureX, -10, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			hairColorField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Hair Color"), 8), 0);
			hairColorField.setTintColor(ColorDefines.ORANGE);
			hairColorField.addInputListener(this);
			addChild(hairColorField);

			cloakStyleField = new SelectAnim("CloakStyle", null, creatureX, 50, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			// Starts with a single placeholder entry; clearChallengeRewards later replaces it with
			// one entry per unlocked style or leaves it disabled.
			cloakStyleField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Cloak Style"), 1), 0);
			cloakStyleField.setTintColor(ColorDefines.ORANGE);
			cloakStyleField.addInputListener(this);
			addChild(cloakStyleField);

			cloakColorField = new SelectAnim("CloakColor", null, creatureX, 110, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			cloakColorField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Cloak Color"), 1), 0);
			cloakColorField.setTintColor(ColorDefines.ORANGE);
			cloakColorField.addInputListener(this);
			addChild(cloakColorField);

			heroTitleField = new SelectAnim("HeroTitle", null, creatureX, 170, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			// Single placeholder until clearChallengeRewards loads the real title list.
			heroTitleField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Select Title"), 1), 0);
			heroTitleField.setTintColor(ColorDefines.ORANGE);
			heroTitleField.addInputListener(this);
			addChild(heroTitleField);

			bloodlineField = new SelectAnim("Bloodline", null, creatureX, 230, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			// Single placeholder until clearChallengeRewards loads the real bloodline list.
			bloodlineField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Bloodline"), 1), 0);
			bloodlineField.setTintColor(ColorDefines.ORANGE);
			bloodlineField.addInputListener(this);
			addChild(bloodlineField);

			// A point-type layer 30 units above centre, so the ability ranges are positioned
			// relative to that point.
			abilityLayer = new LayerAnim("AbilityLayer", 0, -30, LayerType.Point, AnimObject.Align.Center);
			addChild(abilityLayer);

			// Strength and agility share the same offsets and differ only in alignment, as do
			// stamina and charisma, giving two rows 110 units apart.
			strengthRange = new RangeAnim("StrengthField", null, 20, -55, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
			strengthRange.addInputListener(this);
			abilityLayer.addChild(strengthRange);

			// Each ability label is a child of its range, placed 30 units above it.
			TextAnim strengthText = new TextAnim("StrengthLabel", 0, -30, Localization.getString(StrCat.Abilities, "Strength"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			strengthText.setTintColor(ColorDefines.ORANGE);
			strengthRange.addChild(strengthText);

			agilityRange = new RangeAnim("AgilityField", null, 20, -55, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
			agilityRange.addInputListener(this);
			abilityLayer.addChild(agilityRange);

			TextAnim agilityText = new TextAnim("AgilityLabel", 0, -30, Localization.getString(StrCat.Abilities, "Agility"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			agilityText.setTintColor(ColorDefines.ORANGE);
			agilityRange.addChild(agilityText);

			staminaRange = new RangeAnim("StaminaField", null, 20, 55, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopRight);
			staminaRange.addInputListener(this);
			abilityLayer.addChild(staminaRange);

			TextAnim staminaText = new TextAnim("StaminaLabel", 0, -30, Localization.getString(StrCat.Abilities, "Stamina"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			staminaText.setTintColor(ColorDefines.ORANGE);
			staminaRange.addChild(staminaText);

			charismaRange = new RangeAnim("CharismaField", null, 20, 55, 200, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft);
			charismaRange.addInputListener(this);
			abilityLayer.addChild(charismaRange);

			TextAnim charismaText = new TextAnim("CharismaLabel", 0, -30, Localization.getString(StrCat.Abilities, "Charisma"), FontDefines.DEFAULT_FONT, 24, AnimObject.Align.Top);
			charismaText.setTintColor(ColorDefines.ORANGE);
			charismaRange.addChild(charismaText);

			// Label and value share one position and differ only in alignment.
			TextAnim remainingLabel = new TextAnim("RemainingLabel", -120, 145, Localization.getString(StrCat.HeroScreen, "Points remaining:"), FontDefines.DEFAULT_FONT, 32, AnimObject.Align.TopLeft);
			remainingLabel.setTintColor(ColorDefines.ORANGE);
			abilityLayer.addChild(remainingLabel);

			// The "0" is a placeholder; the first set*AbilityRanges call writes the real count.
			remainingText = new TextAnim("RemainingText", -120, 145, "0", FontDefines.DEFAULT_FONT, 32, AnimObject.Align.TopRight);
			remainingText.setTintColor(ColorDefines.WHITE);
			abilityLayer.addChild(remainingText);

			// Enabled state is managed solely by enableAcceptButton and the accept and casual
			// handlers.
			acceptButton = new ButtonAnim("AcceptButton", null, 0, 220, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			acceptButton.addInputListener(this);
			acceptButton.setText(Localization.getString(StrCat.Buttons, "Accept"));
			addChild(acceptButton);

			// Created unchecked; setVisible switches casual mode on for a fresh draft, and
			// loadCharacter sets it from the saved herotype.
			casualCheckBox = new CheckBoxAnim("CasualCheckBox", null, 0, 280, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center, false);
			casualCheckBox.setTintColor(ColorDefines.ORANGE);
			casualCheckBox.addInputListener(this);
			casualCheckBox.setText(Localization.getString(StrCat.HeroScreen, "Please don't hurt me!"), 8);
			addChild(casualCheckBox);

			// Anchored bottom-left, away from the centred form.
			logoutButton = new ButtonAnim("LogoutButton", null, 10, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.BottomLeft);
			logoutButton.addInputListener(this);
			logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
			addChild(logoutButton);

			// Reward checkboxes hang from this layer, on the opposite side of the screen from the
			// preview column.
			heritageLayer = new LayerAnim("HeritageLayer", Singletons.RETINA ? 270 : 350, -200, LayerType.Point, AnimObject.Align.Center);
			addChild(heritageLayer);

			itemRewards = new CheckBoxAnim[ITEM_REWARDS.Length];
			for (int i = 0; i < ITEM_REWARDS.Length; i++) {
				// Checkboxes stack 45 units apart from the layer's origin; for example, the ninth
				// reward (index 8) sits at y 360.
				itemRewards[i] = new CheckBoxAnim("ItemReward" + i, null, 0, i * 45, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.TopLeft, false);
				itemRewards[i].setTintColor(ColorDefines.ORANGE);
				// The reward's name field is used as the localization key for its label.
				itemRewards[i].setText(Localization.getString(StrCat.HeroScreen, ITEM_REWARDS[i].name), 8);
				itemRewards[i].addInputListener(this);
				heritageLayer.addChild(itemRewards[i]);
			}

			// Hidden until setCasualMode(true), which shows it alongside the class picker.
			casualTextArea = new TextAreaAnim("CasualTextArea", null, Singletons.RETINA ? 400 : 570, Singletons.RETINA ? 80 : 15, 440, 14, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			casualTextArea.setTintColor(ColorDefines.CREDITS);
			casualTextArea.setVisible(false);
			addChild(casualTextArea);

			List<string> casualClassList = new List<string>();

			// Localized names keep the CLASS_NAMES order, so a selected index still equals the
			// HeroType value.
			for (int i = 0; i < CLASS_NAMES.Length; i++) {
				casualClassList.Add(Localization.getString(StrCat.HeroScreen, CLASS_NAMES[i]));
			}

			casualClassField = new SelectAnim("CasualClass", null, 0, 12, 300, FontDefines.DEFAULT_FONT, 26, AnimObject.Align.Center);
			// Starts at index 0, the placeholder, which keeps accept disabled in casual mode until
			// a class is chosen.
			casualClassField.setData(casualClassList, 0);
			casualClassField.addInputListener(this);
			casualClassField.setVisible(false);
			addChild(casualClassField);

			// Scaling is applied after all children exist, which is why the RETINA offsets above
			// are smaller than the standard ones.
			if (Singletons.RETINA) {
				setScale(1.5F, true);
			}
		}

		/// <summary>
		/// Builds the casual-mode summary from localized lines; getClassDesc falls back to it when
		/// no class is matched.
		/// </summary>
		private string getCasualDesc() {
			return Localization.getString(StrCat.HeroScreen, "Casual difficulty level:") + "\n\n" + Localization.getString(StrCat.HeroScreen, "- Start with class specific abilities.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Start with class specific equipment.") + "\n" + Localization.getString(StrCat.HeroScreen, "- Start with class specific talents.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Enemies are progressively weaker.") + "\n" + Localization.getString(StrCat.HeroScreen, "- Traps and snares do less damage.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Unidentified items can be sold.") + "\n" + Localization.getString(StrCat.HeroScreen, "- Artisans have more materials.") + "\n\n" +
				Localization.getString(StrCat.HeroScreen, "- Some heritages can't be unlocked.") + "\n" + Localization.getString(StrCat.HeroScreen, "- Challenges can't be unlocked.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Kings won't be remembered.");
		}

		private string getWarriorDesc() {
			// Passes localized talent names as arguments to a localized template, so the
			// description shows names in the current language.
			return Localization.getString(StrCat.HeroScreen, Localization.HERO_SCREEN_WARRIOR_DESC,
				Localization.getString(StrCat.TalentNames, "Heroic Charge"), Localization.getString(StrCat.TalentNames, "Crushing Blow"), Localization.getString(StrCat.TalentNames, "Literacy: Common"));
		}

		private string getArcherDesc() {
			return Localization.getString(StrCat.HeroScreen, Localization.HERO_SCREEN_ARCHER_DESC,
				Localization.getString(StrCat.TalentNames, "Aimed Shot"), Localization.getString(StrCat.TalentNames, "Dark Vision"), Localization.getString(StrCat.TalentNames, "Literacy: Common"));
		}

		private string getAssassinDesc() {
			return Localization.getString(StrCat.HeroScreen, Localization.HERO_SCREEN_ASSASSIN_DESC,
				Localization.getString(StrCat.TalentNames, "Blade Flurry"), Localization.getString(StrCat.TalentNames, "Silent Move"), Localization.getString(StrCat.TalentNames, "Literacy: Common"));
		}

		private string getPaladinDesc() {
			// The paladin template takes five arguments: three talent names followed by two spell
			// names.
			return Localization.getString(StrCat.HeroScreen, Localization.HERO_SCREEN_PALADIN_DESC, Localization.getString(StrCat.TalentNames, "Strong Will"), Localization.getString(StrCat.TalentNames, "Literacy: Common"), Localization.getString(StrCat.TalentNames, "Literacy: Celestial"),
				Localization.getString(StrCat.SpellNames, "Divine Might"), Localization.getString(StrCat.SpellNames, "Healing Touch"));
		}

		private string getWizardDesc() {
			// Same five-argument shape as the paladin: three talents then two spells.
			return Localization.getString(StrCat.HeroScreen, Localization.HERO_SCREEN_WIZARD_DESC, Localization.getString(StrCat.TalentNames, "Focused Cast"), Localization.getString(StrCat.TalentNames, "Literacy: Common"), Localization.getString(StrCat.TalentNames, "Literacy: Draconic"),
				Localization.getString(StrCat.SpellNames, "Illumination"), Localization.getString(StrCat.SpellNames, "Flaming Orb"));
		}

		private string getWarlockDesc() {
			// Same five-argument shape as the wizard, with infernal literacy and warlock spells.
			return Localization.getString(StrCat.HeroScreen, Localization.HERO_SCREEN_WARLOCK_DESC, Localization.getString(StrCat.TalentNames, "Focused Cast"), Localization.getString(StrCat.TalentNames, "Literacy: Common"), Localization.getString(StrCat.TalentNames, "Literacy: Infernal"),
				Localization.getString(StrCat.SpellNames, "Demonic Visage"), Localization.getString(StrCat.SpellNames, "Venomous Orb"));
		}

		private string getRogueDesc() {
			// Unlike the class descriptions, this is joined line by line from localized strings
			// instead of filling a template.
			return Localization.getString(StrCat.HeroScreen, "Heroic difficulty level:") + "\n\n" + Localization.getString(StrCat.HeroScreen, "- Start with average abilities.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Start with a shirt and dagger.") + "\n" + Localization.getString(StrCat.HeroScreen, "- Level 20 enemies are stronger.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Enemies are better equipped.") + "\n" + Localization.getString(StrCat.HeroScreen, "- Most heritages are not available.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- Artisans have no materials.") + "\n\n" + Localization.getString(StrCat.HeroScreen, "- The snail cushion is not there.") + "\n" +
				Localization.getString(StrCat.HeroScreen, "- The cultists should be stopped.") + "\n\n" + Localization.getString(StrCat.HeroScreen, "- Unlocks the Kingslayer title.");
		}

		private string getClassDesc(int index) {
			// Compares the picker index with HeroType values; an index that matches no case, such
			// as the placeholder 0, returns the casual summary.
			switch (index) {
				case (int)Player.HeroType.CasualWarrior:
					return getWarriorDesc();
				case (int)Player.HeroType.CasualArcher:
					return getArcherDesc();
				case (int)Player.HeroType.CasualAssassin:
					return getAssassinDesc();
				case (int)Player.HeroType.CasualPaladin:
					return getPaladinDesc();
				case (int)Player.HeroType.CasualWizard:
					return getWizardDesc();
				case (int)Player.HeroType.CasualWarlock:
					return getWarlockDesc();
				case (int)Player.HeroType.HeroicRogue:
					return getRogueDesc();
			}
			return getCasualDesc();
		}

		/// <summary>
		/// Returns count copies of the same title, for example ("Hair Style", 8) gives eight
		/// identical strings; a count of 0 gives an empty list.
		/// </summary>
		private List<string> getStringList(string title, int count) {
			List<string> list = new List<string>();
			for (int i = 0; i < count; i++) {
				list.Add(title);
			}
			return list;
		}

		/**
		 * Gets the hero name.
		 */
		public string getHeroName() {
			// Returns the input's current text, already normalised by capitalizeName as it was
			// typed.
			return heroNameInput.getText();
		}

		/**
		 * Gets the player.
		 */
		public Player getPlayer() {
			// Builds the heritages to grant from the reward checkboxes and the bloodline selector.
			List<Heritage> heritages = new List<Heritage>();
			for (int i = 0; i < ITEM_REWARDS.Length; i++) {
				// Both tests are needed: a reward counts only if its heritage is unlocked and its
				// box is ticked.
				if (Achievements.isCompleted(ITEM_REWARDS[i].heritage, false) && itemRewards[i].isChecked()) {
					heritages.Add(ITEM_REWARDS[i].heritage);
				}
			}
			// Index 0 is the no-bloodline entry, so only a real choice adds a heritage.
			if (bloodlines != null && bloodlineField.getIndex() > 0) {
				heritages.Add(bloodlines[bloodlineField.getIndex()]);
			}
			// The class picker index becomes the HeroType; outside casual mode setCasualMode has
			// reset it to 0, so that type value is used.
			Player player = new Player(heroNameInput.getText(), heritages, (Player.HeroType)casualClassField.getIndex());
			// Every hero created here is marked as having completed this game event.
			player.setCompleted(Player.GameEvent.VERSION_218, true);
			if (femaleSignBox.isChecked()) {
				player.setFemale(true);
			}
			// Appearance indexes are cast directly to their enums, as in the preview handlers.
			player.setShirtColor((ShirtColor)baseColorField.getIndex());
			player.setHairStyle((HairStyle)hairStyleField.getIndex());
			player.setHairColor((HairColor)hairColorField.getIndex());
			if (cloakStyles != null) {
				// Index 0 is CloakStyle.None and leaves all cloak flags at their defaults; the
				// other styles set one or two of the three flags, matching setCloakStyle.
				int index = cloakStyleField.getIndex();
				if (index > 0 && index < cloakStyles.Count) {
					switch (cloakStyles[index]) {
						case CloakStyle.Back:
							player.setCloaked(true);
							break;
						case CloakStyle.Left:
							player.setLeftCloak(true);
							break;
						case CloakStyle.Right:
							player.setRightCloak(true);
							break;
						case CloakStyle.LeftBack:
							player.setCloaked(true);
							player.setLeftCloak(true);
							break;
						case CloakStyle.RightBack:
							player.setCloaked(true);
							player.setRightCloak(true);
							break;
					}
				}
			}
			if (cloakColors != null) {
				int index = cloakColorField.getIndex();
				// Unlike style, index 0 is applied too, because it is Brown, a real color.
				if (index >= 0 && index < cloakColors.Count) {
					player.setCloakColor(cloakColors[index]);
				}
			}
			if (titleRewards != null) {
				int index = heroTitleField.getIndex();
				// Index 0 is skipped, so the first title entry is never set on the player.
				if (index > 0 && index < titleRewards.Count) {
					player.setTitle(titleRewards[index]);
				}
			}
			// In casual mode the hidden ranges are reset to the gender's limits, then given the
			// class preset, so the values read below form a legal spread without any point-buy by
			// the user.
			if (casualCheckBox.isChecked()) {
				// Update ranges.
				if (femaleSignBox.isChecked()) {
					// Ranges are set before values so each preset value falls inside the gender's
					// limits, for example female strength 5 to 7 and charisma 7 to 9.
					strengthRange.setRange(5, 7);
					agilityRange.setRange(6, 8);
					staminaRange.setRange(6, 8);
					charismaRange.setRange(7, 9);
				} else {
					strengthRange.setRange(6, 8);
					agilityRange.setRange(6, 8);
					staminaRange.setRange(6, 8);
					charismaRange.setRange(6, 8);
				}
				// Set values.
				switch ((Player.HeroType)casualClassField.getIndex()) {
					// Every preset sums to the 28-point budget, so countRemaining is 0 afterwards;
					// for example, male warrior gives 8 + 6 + 8 + 6 = 28 and female warrior 7 + 6
					// + 8 + 7 = 28.
					case Player.HeroType.CasualWarrior: {
							if (femaleSignBox.isChecked()) {
								strengthRange.setValue(7);
								agilityRange.setValue(6);
								staminaRange.setValue(8);
								charismaRange.setValue(7);
							} else {
								strengthRange.setValue(8);
								agilityRange.setValue(6);
								staminaRange.setValue(8);
								charismaRange.setValue(6);
							}
							break;
						}
					case Player.HeroType.CasualArcher:
					// Archer and assassin share one preset: 6 + 8 + 7 + 7 for female and 6 + 8 + 8
					// + 6 for male, each totalling 28.
					case Player.HeroType.CasualAssassin: {
							if (femaleSignBox.isChecked()) {
								strengthRange.setValue(6);
								agilityRange.setValue(8);
								staminaRange.setValue(7);
								charismaRange.setValue(7);
							} else {
								strengthRange.setValue(6);
								agilityRange.setValue(8);
								staminaRange.setValue(8);
								charismaRange.setValue(6);
							}
							break;
						}
					case Player.HeroType.CasualPaladin: {
							// The paladin preset 7 + 6 + 7 + 8 = 28 fits both genders' limits, so
							// it needs no gender branch.
							strengthRange.setValue(7);
							agilityRange.setValue(6);
							staminaRange.setValue(7);
							charismaRange.setValue(8);
							break;
						}
					case Player.HeroType.CasualWizard:
					case Player.HeroType.CasualWarlock: {
							// 6 + 6 + 8 + 8 = 28; female strength 6 and charisma 8 stay within 5
							// to 7 and 7 to 9.
							strengthRange.setValue(6);
							agilityRange.setValue(6);
							staminaRange.setValue(8);
							charismaRange.setValue(8);
							break;
						}
					case Player.HeroType.HeroicRogue: {
							// Just give the average abilities.
							strengthRange.setValue(7);
							agilityRange.setValue(7);
							staminaRange.setValue(7);
							charismaRange.setValue(7);
							break;
						}
				}
			}
			// Values are read after any casual preset, so in casual mode these come from the class
			// rather than the user's earlier settings.
			player.setStrength(strengthRange.getValue());
			player.setAgility(agilityRange.getValue());
			player.setStamina(staminaRange.getValue());
			player.setCharisma(charismaRange.getValue());
			// Health and energy are topped up by the gap to their maximums, which depend on the
			// abilities just set.
			player.adjustHealth(player.getMaxHealth() - player.getHealth(), null);
			player.adjustEnergy(player.getMaxEnergy() - player.getEnergy());
			// Make sure the player has defined his abilities.
			if (countRemaining() != 0) {
				return null;
			}
			// Make sure the player can have the selected ability score.
			if (player.getAbilityScore() > player.getMaxAbilityScore()) {
				return null;
			}
			// Save character info.
			saveCharacter();
			return player;
		}

		// Overrides LayerAnim.setEnabled().
		public override void setEnabled(bool enabled) {
			// Applies the state to the screen and its children, and dims the whole screen to half
			// opacity while it is disabled.
			setEnabled(enabled, true);
			setOpacity(enabled ? 1.0F : 0.5F, true);
			if (enabled) {
				// Re-enabling resets every reward checkbox to its unlocked state (unlocked ones
				// ticked), then rechecks whether accept is allowed.
				clearHeritageRewards();
				enableAcceptButton();
			}
		}

		// Overrides LayerAnim.setVisible().
		public override void setVisible(bool visible) {
			// The base visibility changes first; the restore below then runs on a visible screen.
			base.setVisible(visible);
			if (visible) {
				// setEnabled(true) ticks all unlocked rewards first; a successful loadCharacter
				// then overrides those ticks from the draft.
				setEnabled(true);
				// Without a saved draft the form is reset to defaults, keeping only the current
				// gender choice.
				if (!loadCharacter()) {
					acceptButton.setEnabled(false);
					heroNameInput.setText(null);
					gfx.requestFocus(heroNameInput);
					// Gender setup resets appearance and abilities; it runs before
					// clearChallengeRewards so the cloak preview reset there is the last word.
					if (femaleSignBox.isChecked()) {
						showFemaleAbilities();
					} else {
						showMaleAbilities();
					}
					clearChallengeRewards();
					clearHeritageRewards();
					// A fresh draft starts in casual mode with the placeholder class, so accept
					// stays disabled until both a name and a class are given.
					setCasualMode(true);
					casualTextArea.setText(getCasualDesc());
					casualClassField.setIndex(0);
				}
				// The label follows the client's offline state, checked on every show.
				if (Singletons.client.isOffline()) {
					logoutButton.setText(Localization.getString(StrCat.Labels, "Select rogue"));
				} else {
					logoutButton.setText(Localization.getString(StrCat.Buttons, "Logout"));
				}
				SoundDefines.playMusic(Music.HeroScreen);
				Singletons.client.setBackground(Background.LoginScreen);
			} else {
				// Hiding the screen only stops the music; the widget state is kept for the next
				// show.
				SoundDefines.stopMusic();
			}
		}

		/**
		 * Sets the casual mode.
		 */
		public void setCasualMode(bool casual) {
			// Changes the checkbox only when it differs, so the checkbox's own event can call this
			// without flipping it back.
			if (casual != casualCheckBox.isChecked()) {
				casualCheckBox.setChecked(casual);
			}
			// Both directions reset the description and class picker; callers that restore a
			// class, such as loadCharacter, set it again afterwards.
			casualTextArea.setText(getCasualDesc());
			casualClassField.setIndex(0);
			if (casual) {
				// Casual mode hides the point-buy and rewards, disables the ranges so focus
				// traversal skips them, and holds accept until a class is picked.
				abilityLayer.setVisible(false);
				heritageLayer.setVisible(false);
				strengthRange.setEnabled(false);
				agilityRange.setEnabled(false);
				staminaRange.setEnabled(false);
				charismaRange.setEnabled(false);
				casualTextArea.setVisible(true);
				casualClassField.setVisible(true);
				acceptButton.setEnabled(false);
			} else {
				abilityLayer.setVisible(true);
				heritageLayer.setVisible(true);
				strengthRange.setEnabled(true);
				agilityRange.setEnabled(true);
				staminaRange.setEnabled(true);
				charismaRange.setEnabled(true);
				casualTextArea.setVisible(false);
				casualClassField.setVisible(false);
				// In point-buy mode accept depends on the name and on all 28 points being spent.
				enableAcceptButton();
			}
		}

		/**
		 * Saves the created character.
		 */
		private void saveCharacter() {
			// Serialises the form into a single hero element with string attributes; C# writes the
			// gender flag as "True" or "False".
			XMLTree tree = new XMLTree("<hero/>");
			tree.getRoot().addAttribute("name", heroNameInput.getText());
			tree.getRoot().addAttribute("female", "" + femaleSignBox.isChecked());
			tree.getRoot().addAttribute("basecolor", "" + baseColorField.getIndex());
			tree.getRoot().addAttribute("hairstyle", "" + hairStyleField.getIndex());
			tree.getRoot().addAttribute("haircolor", "" + hairColorField.getIndex());
			if (cloakStyles != null) {
				int index = cloakStyleField.getIndex();
				if (index > 0 && index < cloakStyles.Count) {
					// The style's enum value is stored rather than the selector index, so
					// loadCharacter can find it again even if the unlocked list has changed.
					tree.getRoot().addAttribute("cloakstyle", "" + (int)cloakStyles[index]);
				}
			}
			if (cloakColors != null) {
				int index = cloakColorField.getIndex();
				if (index >= 0 && index < cloakColors.Count) {
					// The color enum value is stored the same way, and Brown at index 0 is written
					// too.
					tree.getRoot().addAttribute("cloakcolor", "" + (int)cloakColors[index]);
				}
			}
			if (titleRewards != null) {
				int index = heroTitleField.getIndex();
				if (index > 0 && index < titleRewards.Count) {
					// The title is stored as its text and matched by string comparison on load.
					tree.getRoot().addAttribute("title", titleRewards[index]);
				}
			}
			if (bloodlines != null) {
				int index = bloodlineField.getIndex();
				if (index > 0 && index < bloodlines.Count) {
					// The bloodline is stored as its Heritage value; index 0 writes nothing.
					tree.getRoot().addAttribute("bloodline", "" + (int)bloodlines[index]);
				}
			}
			tree.getRoot().addAttribute("strength", "" + strengthRange.getValue());
			tree.getRoot().addAttribute("agility", "" + agilityRange.getValue());
			tree.getRoot().addAttribute("stamina", "" + staminaRange.getValue());
			tree.getRoot().addAttribute("charisma", "" + charismaRange.getValue());
			// The class picker index, which is 0 outside casual mode; loadCharacter treats 0 as
			// point-buy.
			tree.getRoot().addAttribute("herotype", "" + casualClassField.getIndex());
			// One character per reward in ITEM_REWARDS order; for example "110000000" means only
			// the first two boxes were ticked.
			String ir = "";
			for (int i = 0; i < itemRewards.Length; i++) {
				ir += itemRewards[i].isChecked() ? "1" : "0";
			}
			tree.getRoot().addAttribute("heritages", ir);
			// This file is what loadCharacter reads when the screen is next shown.
			Singletons.writeData("users/herocreate.tmp", tree);
		}

		/**
		 * Loads a created character.
		 * Returns false if there's no create character file.
		 */
		private bool loadCharacter() {
			// Returns false when the file is missing or has no root, leaving setVisible to apply
			// defaults.
			XMLTree tree = Singletons.readData("users/herocreate.tmp");
			if (tree != null && tree.getRoot() != null) {
				XMLNode node = tree.getRoot();
				if (node.getAttribute("name") != null) {
					heroNameInput.setText(node.getAttribute("name"));
				}
				// Gender setup runs first because it resets appearance and abilities to defaults,
				// which the attributes below then override.
				if (node.getBooleanAttribute("female")) {
					showFemaleAbilities();
				} else {
					showMaleAbilities();
				}
				// The option lists must be rebuilt before stored cloak, title and bloodline values
				// can be matched against them.
				clearChallengeRewards();
				clearHeritageRewards();
				// A missing attribute falls back to index 0 together with the matching default
				// appearance on the preview.
				if (node.getAttribute("basecolor") != null) {
					int value = node.getIntAttribute("basecolor");
					baseColorField.setIndex(value);
					creature.setShirtColor((ShirtColor)value);
				} else {
					baseColorField.setIndex(0);
					creature.setShirtColor(ShirtColor.Black);
				}
				if (node.getAttribute("hairstyle") != null) {
					int value = node.getIntAttribute("hairstyle");
					hairStyleField.setIndex(value);
					creature.setHairStyle((HairStyle)value);
				} else {
					hairStyleField.setIndex(0);
					creature.setHairStyle(HairStyle.Short1);
				}
				if (node.getAttribute("haircolor") != null) {
					int value = node.getIntAttribute("haircolor");
					hairColorField.setIndex(value);
					creature.setHairColor((HairColor)value);
				} else {
					hairColorField.setIndex(0);
					creature.setHairColor(HairColor.Black);
				}
				bool found = false;
				// The stored enum value is searched for in the current list, so a style that is no
				// longer unlocked falls back to None.
				if (cloakStyles != null && node.getAttribute("cloakstyle") != null) {
					int value = node.getIntAttribute("cloakstyle");
					for (int i = 0; i < cloakStyles.Count; i++) {
						if (value == (int)cloakStyles[i]) {
							cloakStyleField.setIndex(i);
							setCloakStyle((CloakStyle)value);
							found = true;
							break;
						}
					}
				}
				if (!found) {
					cloakStyleField.setIndex(0);
					setCloakStyle(CloakStyle.None);
				}
				found = false;
				if (cloakColors != null && node.getAttribute("cloakcolor") != null) {
					int value = node.getIntAttribute("cloakcolor");
					for (int i = 0; i < cloakColors.Count; i++) {
						if (value == (int)cloakColors[i]) {
							cloakColorField.setIndex(i);
							creature.setCloakColor((CloakColor)value);
							found = true;
							break;
						}
					}
				}
				if (!found) {
					cloakColorField.setIndex(0);
					creature.setCloakColor(CloakColor.Brown);
				}
				found = false;
				// Matching is skipped when only one title option exists, because there is nothing
				// else to restore.
				if (titleRewards.Count > 1 && node.getAttribute("title") != null) {
					String value = node.getAttribute("title");
					for (int i = 0; i < titleRewards.Count; i++) {
						if (value.CompareTo(titleRewards[i]) == 0) {
							heroTitleField.setIndex(i);
							found = true;
							break;
						}
					}
				}
				if (!found) {
					heroTitleField.setIndex(0);
				}
				found = false;
				// Bloodlines are matched by Heritage value; an unmatched or missing value falls
				// back to index 0, meaning none.
				if (bloodlines.Count > 1 && node.getAttribute("bloodline") != null) {
					int value = node.getIntAttribute("bloodline");
					for (int i = 0; i < bloodlines.Count; i++) {
						if ((int)bloodlines[i] == value) {
							bloodlineField.setIndex(i);
							found = true;
							break;
						}
					}
				}
				if (!found) {
					bloodlineField.setIndex(0);
				}
				if (node.getAttribute("strength") != null) {
					// Values are restored as stored; the set*AbilityRanges call below then narrows
					// the ranges to fit them.
					strengthRange.setValue(node.getIntAttribute("strength"));
				}
				if (node.getAttribute("agility") != null) {
					agilityRange.setValue(node.getIntAttribute("agility"));
				}
				if (node.getAttribute("stamina") != null) {
					staminaRange.setValue(node.getIntAttribute("stamina"));
				}
				if (node.getAttribute("charisma") != null) {
					charismaRange.setValue(node.getIntAttribute("charisma"));
				}
				if (node.getAttribute("heritages") != null) {
					String ir = node.getAttribute("heritages");
					// The string is used only when its length equals the checkbox count (9), and a
					// '1' ticks only a box that is enabled, so rewards that are locked now stay
					// unticked.
					if (ir.Length == itemRewards.Length) {
						for (int i = 0; i < itemRewards.Length; i++) {
							itemRewards[i].setChecked(itemRewards[i].isEnabled() && ir[i] == '1');
						}
					}
				}
				if (node.getAttribute("herotype") != null) {
					int value = node.getIntAttribute("herotype");
					// Values 1 to 7 restore casual mode with that class. setCasualMode resets the
					// picker to 0, so the index and description are set after it.
					if (value > 0 && value < CLASS_NAMES.Length) {
						setCasualMode(true);
						casualClassField.setIndex(value);
						casualTextArea.setText(getClassDesc(value));
					} else {
						setCasualMode(false);
					}
				} else {
					setCasualMode(false);
				}
				// Recomputes the ranges and remaining count for the restored values, which also
				// refreshes the accept button.
				if (femaleSignBox.isChecked()) {
					setFemaleAbilityRanges();
				} else {
					setMaleAbilityRanges();
				}
				enableAcceptButton();
				// Focus goes to accept when the restored draft is complete, otherwise to the name
				// input.
				if (acceptButton.isEnabled()) {
					gfx.requestFocus(acceptButton);
				} else {
					gfx.requestFocus(heroNameInput);
				}
				return true;
			}
			return false;
		}

		/**
		 * Counts the remaining abilities.
		 */
		private int countRemaining() {
			// The budget is 28 points. Both genders' minimums total 24 (male 6+6+6+6, female
			// 5+6+6+7), leaving 4 to spend; a male spread of 8, 7, 7, 6 gives 0.
			return 28 - strengthRange.getValue() -
				agilityRange.getValue() - staminaRange.getValue() -
				charismaRange.getValue();
		}

		/**
		 * Capitalizes the first letter of the name.
		 */
		private void capitalizeName() {
			// Normalises the typed name. The first letter of each segment is uppercased and later
			// letters are lowercased. One apostrophe and one dash are allowed, each only after
			// some kept character, and each starts a new segment. Other characters are dropped.
			// For example "o'brien-SMITH" becomes "O'Brien-Smith", and "d'a'b" becomes "D'Ab"
			// because the second apostrophe is dropped.
			String name = heroNameInput.getText();
			if (name != null && name.Length > 0) {
				int apostropheCount = 0;
				int dashCount = 0;
				String str = "";
				bool first = true;
				for (int i = 0; i < name.Length; i++) {
					int ch = name[i];
					// Subtracting or adding 32 shifts an ASCII letter between upper and lower
					// case.
					if (first && ch >= 'a' && ch <= 'z') {
						str += (char)(ch - 32);
						first = false;
					} else if (!first && ch >= 'A' && ch <= 'Z') {
						str += (char)(ch + 32);
					} else if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z')) {
						// An uppercase letter at the start of a segment is kept as typed and ends
						// the segment's first-letter state.
						str += (char)ch;
						first = false;
					} else if (ch == '\'' && apostropheCount == 0 && str.Length > 0) {
						str += (char)ch;
						apostropheCount++;
						first = true;
					} else if (ch == '-' && dashCount == 0 && str.Length > 0) {
						str += (char)ch;
						dashCount++;
						first = true;
					} else if (ch >= 128 && Singletons.client.isOffline() && Localization.isCustomLocale()) {
						str += (char)ch;
					}
				}
				// If nothing survives the filter the input is cleared, which keeps accept
				// disabled.
				if (str.Length > 0) {
					heroNameInput.setText(str);
				} else {
					heroNameInput.setText(null);
				}
			}
		}

		/**
		 * Enables the accept button if the abilities are defined.
		 */
		private void enableAcceptButton() {
			// Accept needs a non-empty name plus a chosen class in casual mode, or all points spent
			// otherwise.
			// The accept handler repeats this same test before creating the hero.
			if (isAllowedHeroname(heroNameInput.getText())) {
				if (casualCheckBox.isChecked() ? casualClassField.getIndex() != 0 : countRemaining() == 0) {
					acceptButton.setEnabled(true);
					return;
				}
			}
			acceptButton.setEnabled(false);
		}

		/**
		 * Checks if the given hero name is accepted.
		 */
		private bool isAllowedHeroname(String name) {
			// Any non-empty name passes; the character rules are enforced earlier by
			// capitalizeName.
			if (name != null && name.Length > 0) {
				return true;
			}
			return false;
		}

		/**
		 * Sets the cloak style.
		 */
		private void setCloakStyle(CloakStyle cloakStyle) {
			// Each case sets all three cloak flags on the preview, so no flag from an earlier
			// style remains.
			switch (cloakStyle) {
				case CloakStyle.None: {
						creature.setCloaked(false);
						creature.setLeftCloak(false);
						creature.setRightCloak(false);
						break;
					}
				case CloakStyle.Back: {
						creature.setCloaked(true);
						creature.setLeftCloak(false);
						creature.setRightCloak(false);
						break;
					}
				case CloakStyle.Left: {
						creature.setCloaked(false);
						creature.setLeftCloak(true);
						creature.setRightCloak(false);
						break;
					}
				case CloakStyle.Right: {
						creature.setCloaked(false);
						creature.setLeftCloak(false);
						creature.setRightCloak(true);
						break;
					}
				case CloakStyle.LeftBack: {
						creature.setCloaked(true);
						creature.setLeftCloak(true);
						creature.setRightCloak(false);
						break;
					}
				case CloakStyle.RightBack: {
						creature.setCloaked(true);
						creature.setLeftCloak(false);
						creature.setRightCloak(true);
						break;
					}
			}
		}

		//-----------------------------------------------------------------------------
		// Male ability
		//-----------------------------------------------------------------------------

		/**
		 * Shows the male abilities.
		 */
		public void showMaleAbilities() {
			// Resets the preview to male defaults: hair style index 2, the other appearance
			// indexes 0. Ranges are widened before the values drop to the minimum of 6, leaving 4
			// points to spend.
			baseColorField.setIndex(0);
			hairStyleField.setIndex(2);
			hairColorField.setIndex(0);
			creature.setFemale(false);
			creature.setShirtColor((ShirtColor)baseColorField.getIndex());
			creature.setHairStyle((HairStyle)hairStyleField.getIndex());
			creature.setHairColor((HairColor)hairColorField.getIndex());
			maleSignBox.setChecked(true);
			femaleSignBox.setChecked(false);
			strengthRange.setRange(6, 8);
			agilityRange.setRange(6, 8);
			staminaRange.setRange(6, 8);
			charismaRange.setRange(6, 8);
			strengthRange.setValue(6);
			agilityRange.setValue(6);
			staminaRange.setValue(6);
			charismaRange.setValue(6);
			setMaleAbilityRanges();
		}

		/**
		 * Updates the ranges based on how many free slots are available.
		 */
		public void setMaleAbilityRanges() {
			// With points left every range is 6 to 8. At zero, each range's maximum shrinks to its
			// current value so no ability can be raised further; for example, values 8, 6, 7, 7
			// give ranges 6 to 8, 6 to 6, 6 to 7 and 6 to 7.
			int remaining = countRemaining();
			if (remaining > 0) {
				strengthRange.setRange(6, 8);
				agilityRange.setRange(6, 8);
				staminaRange.setRange(6, 8);
				charismaRange.setRange(6, 8);
			} else {
				if (strengthRange.getValue() == 6) {
					strengthRange.setRange(6, 6);
				} else {
					strengthRange.setRange(6, strengthRange.getValue());
				}
				if (agilityRange.getValue() == 6) {
					agilityRange.setRange(6, 6);
				} else {
					agilityRange.setRange(6, agilityRange.getValue());
				}
				if (staminaRange.getValue() == 6) {
					staminaRange.setRange(6, 6);
				} else {
					staminaRange.setRange(6, staminaRange.getValue());
				}
				if (charismaRange.getValue() == 6) {
					charismaRange.setRange(6, 6);
				} else {
					charismaRange.setRange(6, charismaRange.getValue());
				}
			}
			// Also rechecks accept, since spending the last point is what allows it in point-buy
			// mode.
			remainingText.setText("" + remaining, 0);
			enableAcceptButton();
		}

		//-----------------------------------------------------------------------------
		// Female ability
		//-----------------------------------------------------------------------------

		/**
		 * Shows the female abilities.
		 */
		public void showFemaleAbilities() {
			// Resets the preview to female defaults with all appearance indexes 0, and puts every
			// ability at the female minimum (5, 6, 6, 7), leaving 4 points to spend.
			baseColorField.setIndex(0);
			hairStyleField.setIndex(0);
			hairColorField.setIndex(0);
			creature.setFemale(true);
			creature.setShirtColor((ShirtColor)baseColorField.getIndex());
			creature.setHairStyle((HairStyle)hairStyleField.getIndex());
			creature.setHairColor((HairColor)hairColorField.getIndex());
			maleSignBox.setChecked(false);
			femaleSignBox.setChecked(true);
			strengthRange.setRange(5, 7);
			agilityRange.setRange(6, 8);
			staminaRange.setRange(6, 8);
			charismaRange.setRange(7, 9);
			strengthRange.setValue(5);
			agilityRange.setValue(6);
			staminaRange.setValue(6);
			charismaRange.setValue(7);
			setFemaleAbilityRanges();
		}

		/**
		 * Updates the ranges based on how many free slots are available.
		 */
		public void setFemaleAbilityRanges() {
			// Same clamping as the male version with female limits; for example, values 7, 6, 8, 7
			// at zero remaining give ranges 5 to 7, 6 to 6, 6 to 8 and 7 to 7.
			int remaining = countRemaining();
			if (remaining > 0) {
				strengthRange.setRange(5, 7);
				agilityRange.setRange(6, 8);
				staminaRange.setRange(6, 8);
				charismaRange.setRange(7, 9);
			} else {
				if (strengthRange.getValue() == 5) {
					strengthRange.setRange(5, 5);
				} else {
					strengthRange.setRange(5, strengthRange.getValue());
				}
				if (agilityRange.getValue() == 6) {
					agilityRange.setRange(6, 6);
				} else {
					agilityRange.setRange(6, agilityRange.getValue());
				}
				if (staminaRange.getValue() == 6) {
					staminaRange.setRange(6, 6);
				} else {
					staminaRange.setRange(6, staminaRange.getValue());
				}
				if (charismaRange.getValue() == 7) {
					charismaRange.setRange(7, 7);
				} else {
					charismaRange.setRange(7, charismaRange.getValue());
				}
			}
			remainingText.setText("" + remaining, 0);
			enableAcceptButton();
		}

		//-----------------------------------------------------------------------------
		// Challenge rewards
		//-----------------------------------------------------------------------------

		/**
		 * Clears all challenge rewards and updates the options.
		 */
		public void clearChallengeRewards() {
			// The cloak options unlock in tiers: the first challenge gives None and Back, a second
			// adds the four side styles, and each color challenge adds one color after Brown.
			if (Achievements.isCompleted(Challenge.BAD_ROMANCE)) {
				cloakStyles = new List<CloakStyle>();
				cloakStyles.Add(CloakStyle.None);
				cloakStyles.Add(CloakStyle.Back);
				if (Achievements.isCompleted(Challenge.UNDEAD_PARTY)) {
					cloakStyles.Add(CloakStyle.Left);
					cloakStyles.Add(CloakStyle.Right);
					cloakStyles.Add(CloakStyle.LeftBack);
					cloakStyles.Add(CloakStyle.RightBack);
				}
				// The selector gets one identical label per unlocked style, so its index lines up
				// with cloakStyles.
				cloakStyleField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Cloak Style"), cloakStyles.Count), 0);
				cloakStyleField.setEnabled(true);
				cloakStyleField.setIndex(0);
				// The preview is reset to match index 0 in both cloak lists.
				setCloakStyle(CloakStyle.None);
				cloakColors = new List<CloakColor>();
				cloakColors.Add(CloakColor.Brown);
				if (Achievements.isCompleted(Challenge.THE_RED_MIST)) {
					cloakColors.Add(CloakColor.Red);
				}
				if (Achievements.isCompleted(Challenge.POISON_BLADE)) {
					cloakColors.Add(CloakColor.Green);
				}
				if (Achievements.isCompleted(Challenge.FROSTY_TOUCH)) {
					cloakColors.Add(CloakColor.Blue);
				}
				if (Achievements.isCompleted(Challenge.MY_PRECIOUS)) {
					cloakColors.Add(CloakColor.Purple);
				}
				if (Achievements.isCompleted(Challenge.DARK_SHROUD)) {
					cloakColors.Add(CloakColor.Black);
				}
				if (Achievements.isCompleted(Challenge.FULLY_BUFFED)) {
					cloakColors.Add(CloakColor.White);
				}
				cloakColorField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Cloak Color"), cloakColors.Count), 0);
				cloakColorField.setEnabled(true);
				cloakColorField.setIndex(0);
				creature.setCloakColor(CloakColor.Brown);
			} else {
				// While locked, both lists are null and the selectors keep one disabled
				// placeholder; the guards in getPlayer, saveCharacter and the handlers depend on
				// this.
				cloakStyles = null;
				cloakStyleField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Cloak Style"), 1), 0);
				cloakStyleField.setEnabled(false);
				cloakStyleField.setIndex(0);
				cloakColors = null;
				cloakColorField.setData(getStringList(Localization.getString(StrCat.HeroScreen, "Cloak Color"), 1), 0);
				cloakColorField.setEnabled(false);
				cloakColorField.setIndex(0);
			}
			// Titles and bloodlines are reloaded on every call, and their selectors are enabled
			// whatever the list size.
			titleRewards = Achievements.getTitleRewards();
			heroTitleField.setData(titleRewards, 0);
			heroTitleField.setEnabled(true);
			heroTitleField.setIndex(0);
			bloodlines = Achievements.getBloodlines();
			List<string> bloods = new List<string>();
			for (int i = 0; i < bloodlines.Count; i++) {
				// Each known bloodline gets a localized label; UNDEFINED is shown as the plain
				// "Bloodline" label.
				switch (bloodlines[i]) {
					case Heritage.UNDEFINED: {
							bloods.Add(Localization.getString(StrCat.HeroScreen, "Bloodline"));
							break;
						}
					case Heritage.INFERNAL_BLOODLINE: {
							bloods.Add(Localization.getString(StrCat.HeroScreen, "Infernal"));
							break;
						}
					case Heritage.DEMONRAT_BLOODLINE: {
							bloods.Add(Localization.getString(StrCat.HeroScreen, "Demonrat"));
							break;
						}
					case Heritage.DRACONIC_BLOODLINE: {
							bloods.Add(Localization.getString(StrCat.HeroScreen, "Draconic"));
							break;
						}
					case Heritage.TROLLISH_BLOODLINE: {
							bloods.Add(Localization.getString(StrCat.HeroScreen, "Trollish"));
							break;
						}
				}
			}
			bloodlineField.setData(bloods, 0);
			bloodlineField.setEnabled(true);
			bloodlineField.setIndex(0);
		}

		/**
		 * Clears the heritage rewards.
		 */
		public void clearHeritageRewards() {
			// Unlocked rewards are enabled and ticked, and locked ones disabled and unticked, so
			// any manual choices are discarded.
			for (int i = 0; i < ITEM_REWARDS.Length; i++) {
				if (Achievements.isCompleted(ITEM_REWARDS[i].heritage, false)) {
					itemRewards[i].setEnabled(true);
					itemRewards[i].setChecked(true);
				} else {
					itemRewards[i].setEnabled(false);
					itemRewards[i].setChecked(false);
				}
			}
		}

		//-----------------------------------------------------------------------------
		// InputListener interface
		//-----------------------------------------------------------------------------

		/**
		 * Handles an input event.
		 */
		public void handleInputEvent(InputEvent e) {
			// Action events with no text are clicks or selection changes; text-bearing ones are
			// focus commands.
			if (e.getID() == InputEvent.ACTION_EVENT) {
				String cmd = e.getText();
				if (cmd == null) {
					if (e.getSource() == maleSignBox) {
						// Switching gender resets appearance, abilities and challenge options,
						// then returns focus to the name.
						femaleSignBox.setChecked(false);
						showMaleAbilities();
						clearChallengeRewards();
						gfx.requestFocus(heroNameInput);
					} else if (e.getSource() == femaleSignBox) {
						maleSignBox.setChecked(false);
						showFemaleAbilities();
						clearChallengeRewards();
						gfx.requestFocus(heroNameInput);
					} else if (e.getSource() == logoutButton) {
						// Disabled before raising the event so a second click cannot raise Logout
						// again.
						logoutButton.setEnabled(false);
						Singletons.client.handleGUIEvent(GUIEvent.Logout);
					} else if (e.getSource() == acceptButton) {
						// Repeats the enableAcceptButton test, then disables the button before
						// raising CreateHero so it is raised once.
						if (isAllowedHeroname(heroNameInput.getText()) &&
							 (casualCheckBox.isChecked() ? casualClassField.getIndex() != 0 : countRemaining() == 0)) {
							acceptButton.setEnabled(false);
							Singletons.client.handleGUIEvent(GUIEvent.CreateHero);
						}
					} else if (e.getSource() == baseColorField) {
						// Appearance changes go straight to the preview creature.
						creature.setShirtColor((ShirtColor)baseColorField.getIndex());
					} else if (e.getSource() == hairStyleField) {
						creature.setHairStyle((HairStyle)hairStyleField.getIndex());
					} else if (e.getSource() == hairColorField) {
						creature.setHairColor((HairColor)hairColorField.getIndex());
					} else if (e.getSource() == cloakStyleField) {
						// Only indexes into the list when more than the single locked placeholder
						// exists, because the list is null while cloaks are locked.
						if (cloakStyleField.getData().Count > 1) {
							setCloakStyle(cloakStyles[cloakStyleField.getIndex()]);
						}
					} else if (e.getSource() == cloakColorField) {
						if (cloakColorField.getData().Count > 1) {
							creature.setCloakColor(cloakColors[cloakColorField.getIndex()]);
						}
					} else if (e.getSource() == strengthRange || e.getSource() == agilityRange || e.getSource() == staminaRange || e.getSource() == charismaRange) {
						// Any ability change recomputes ranges and the remaining count for the
						// current gender.
						if (femaleSignBox.isChecked()) {
							setFemaleAbilityRanges();
						} else {
							setMaleAbilityRanges();
						}
					} else if (e.getSource() == casualClassField) {
						// Choosing a class shows its description and may enable accept.
						casualTextArea.setText(getClassDesc(casualClassField.getIndex()));
						enableAcceptButton();
					}
				} else if (cmd.CompareTo(AnimObject.FOCUS_TRAVERSE_FORWARD) == 0) {
					if (e.getSource() == heroNameInput) {
						gfx.requestFocus(baseColorField);
					} else if (e.getSource() == baseColorField) {
						gfx.requestFocus(hairStyleField);
					} else if (e.getSource() == hairStyleField) {
						gfx.requestFocus(hairColorField);
					} else if (e.getSource() == hairColorField) {
						if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						}
					} else if (e.getSource() == cloakStyleField) {
						if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						}
					} else if (e.getSource() == cloakColorField) {
						if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						}
					} else if (e.getSource() == heroTitleField) {
						if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						}
					} else if (e.getSource() == bloodlineField) {
						if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						}
					} else if (e.getSource() == strengthRange) {
						// From a range, focus moves to the next adjustable range, then accept if
						// enabled, otherwise the casual checkbox.
						if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						} else if (acceptButton.isEnabled()) {
							gfx.requestFocus(acceptButton);
						} else {
							gfx.requestFocus(casualCheckBox);
						}
					} else if (e.getSource() == agilityRange) {
						if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						} else if (acceptButton.isEnabled()) {
							gfx.requestFocus(acceptButton);
						} else {
							gfx.requestFocus(casualCheckBox);
						}
					} else if (e.getSource() == staminaRange) {
						if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						} else if (acceptButton.isEnabled()) {
							gfx.requestFocus(acceptButton);
						} else {
							gfx.requestFocus(casualCheckBox);
						}
					} else if (e.getSource() == charismaRange) {
						if (acceptButton.isEnabled()) {
							gfx.requestFocus(acceptButton);
						} else {
							gfx.requestFocus(casualCheckBox);
						}
					} else if (e.getSource() == casualClassField) {
						if (acceptButton.isEnabled()) {
							gfx.requestFocus(acceptButton);
						} else {
							gfx.requestFocus(casualCheckBox);
						}
					} else if (e.getSource() == acceptButton) {
						gfx.requestFocus(casualCheckBox);
					} else if (e.getSource() == casualCheckBox) {
						gfx.requestFocus(logoutButton);
					} else if (e.getSource() == logoutButton) {
						gfx.requestFocus(heroNameInput);
					} else if (!casualCheckBox.isChecked()) {
						int index = -1;
						for (int i = 0; i < itemRewards.Length; i++) {
							if (e.getSource() == itemRewards[i]) {
								index = i;
								break;
							}
						}
						if (index >= 0) {
							for (int i = index + 1; i < itemRewards.Length; i++) {
								if (itemRewards[i].isEnabled()) {
									gfx.requestFocus(itemRewards[i]);
									return;
								}
							}
							if (acceptButton.isEnabled()) {
								gfx.requestFocus(acceptButton);
							} else {
								gfx.requestFocus(heroNameInput);
							}
						}
					}
				} else if (cmd.CompareTo(AnimObject.FOCUS_TRAVERSE_BACKWARD) == 0) {
					// Backward traversal mirrors the forward chain, falling back to hairColorField
					// when every optional selector is disabled.
					if (e.getSource() == heroNameInput) {
						gfx.requestFocus(logoutButton);
					} else if (e.getSource() == baseColorField) {
						gfx.requestFocus(heroNameInput);
					} else if (e.getSource() == hairStyleField) {
						gfx.requestFocus(baseColorField);
					} else if (e.getSource() == hairColorField) {
						gfx.requestFocus(hairStyleField);
					} else if (e.getSource() == cloakStyleField) {
						gfx.requestFocus(hairColorField);
					} else if (e.getSource() == cloakColorField) {
						gfx.requestFocus(cloakStyleField);
					} else if (e.getSource() == heroTitleField) {
						if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == bloodlineField) {
						if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == strengthRange) {
						if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == agilityRange) {
						if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == staminaRange) {
						if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == charismaRange) {
						if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == casualClassField) {
						if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == acceptButton) {
						if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == casualCheckBox) {
						if (acceptButton.isEnabled()) {
							gfx.requestFocus(acceptButton);
						} else if (casualCheckBox.isChecked()) {
							gfx.requestFocus(casualClassField);
						} else if (charismaRange.isAdjustable()) {
							gfx.requestFocus(charismaRange);
						} else if (staminaRange.isAdjustable()) {
							gfx.requestFocus(staminaRange);
						} else if (agilityRange.isAdjustable()) {
							gfx.requestFocus(agilityRange);
						} else if (strengthRange.isAdjustable()) {
							gfx.requestFocus(strengthRange);
						} else if (bloodlineField.isEnabled()) {
							gfx.requestFocus(bloodlineField);
						} else if (heroTitleField.isEnabled()) {
							gfx.requestFocus(heroTitleField);
						} else if (cloakColorField.isEnabled()) {
							gfx.requestFocus(cloakColorField);
						} else if (cloakStyleField.isEnabled()) {
							gfx.requestFocus(cloakStyleField);
						} else {
							gfx.requestFocus(hairColorField);
						}
					} else if (e.getSource() == logoutButton) {
						gfx.requestFocus(casualCheckBox);
					} else if (!casualCheckBox.isChecked()) {
						// itemRewards.Length is the not-found marker, tested after the search.
						int index = itemRewards.Length;
						for (int i = itemRewards.Length - 1; i >= 0; i--) {
							if (e.getSource() == itemRewards[i]) {
								index = i;
								break;
							}
						}
						if (index < itemRewards.Length) {
							for (int i = index - 1; i >= 0; i--) {
								if (itemRewards[i].isEnabled()) {
									gfx.requestFocus(itemRewards[i]);
									return;
								}
							}
							if (acceptButton.isEnabled()) {
								gfx.requestFocus(acceptButton);
							} else {
								gfx.requestFocus(heroNameInput);
							}
						}
					}
				} else if (cmd.CompareTo(AnimObject.FOCUS_TRAVERSE_ESCAPE) == 0) {
					// Escape switches gender, with the same resets as clicking the other gender
					// box.
					if (maleSignBox.isChecked()) {
						showFemaleAbilities();
						clearChallengeRewards();
					} else {
						showMaleAbilities();
						clearChallengeRewards();
					}
					gfx.requestFocus(heroNameInput);
				} else if (cmd.CompareTo(AnimObject.FOCUS_TRAVERSE_CHECK) == 0) {
					// A check on the casual checkbox switches mode to its new state; setCasualMode
					// leaves the checkbox itself alone.
					if (e.getSource() == casualCheckBox) {
						setCasualMode(casualCheckBox.isChecked());
					}
				}
			} else if (e.getID() == InputEvent.MOUSE_ENTERED) {
				for (int i = 0; i < itemRewards.Length; i++) {
					// Hovering a locked reward shows a tooltip; unlocked rewards show none.
					if (e.getSource() == itemRewards[i] && !itemRewards[i].isEnabled()) {
						String desc = Achievements.getHeritageDesc(ITEM_REWARDS[i].heritage);
						// Only the part of the heritage description starting at the localized
						// "This heritage" phrase is shown; if the phrase is absent, no tooltip
						// appears.
						int index = desc.IndexOf(Localization.getString(StrCat.HeroScreen, "This heritage"));
						if (index >= 0) {
							int xOffset = Singletons.RETINA ? 130 : 40;
							int yOffset = Singletons.RETINA ? 15 : 0;
							ToolTipAnim.defaultToolTip.setText(desc.Substring(index), 0);
							ToolTipAnim.defaultToolTip.setVisible(true);
							// The tooltip is placed above the checkbox by its own height, with
							// extra offsets on RETINA.
							ToolTipAnim.defaultToolTip.setPosition(itemRewards[i].getScreenX() - xOffset, itemRewards[i].getScreenY() - ToolTipAnim.defaultToolTip.getHeight() - yOffset);
						}
						break;
					}
				}
			} else if (e.getID() == InputEvent.MOUSE_EXITED) {
				for (int i = 0; i < itemRewards.Length; i++) {
					// Leaving any reward checkbox hides the tooltip, whether or not one was shown.
					if (e.getSource() == itemRewards[i]) {
						ToolTipAnim.defaultToolTip.setVisible(false);
						break;
					}
				}
			} else if (e.getID() == InputEvent.TEXT_TYPED) {
				// Each keystroke in the name normalises the text and rechecks accept.
				if (e.getSource() == heroNameInput) {
					capitalizeName();
					enableAcceptButton();
				}
			} else if (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN) {
				KeyCode key = e.getKey().keyCode;
				KeyConfig.Key keyConfig = KeyConfig.getKey(key);
				// On a custom gamepad this key jumps to the first enabled reward, outside casual
				// mode only.
				if (gfx.getGamepadType() == GamepadType.Custom && key == Gamepad.getKeyCode(23) && !casualCheckBox.isChecked()) {
					for (int i = 0; i < itemRewards.Length; i++) {
						if (itemRewards[i].isEnabled()) {
							gfx.requestFocus(itemRewards[i]);
							return;
						}
					}
				}
				// North and south moves are turned into backward and forward traversal events from
				// the same source and handled by this same method.
				switch (keyConfig) {
					case KeyConfig.Key.Move_N: {
							handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_BACKWARD));
							break;
						}
					case KeyConfig.Key.Move_S: {
							handleInputEvent(new InputEvent(17, e.getSource(), AnimObject.FOCUS_TRAVERSE_FORWARD));
							break;
						}
				}
			} else if (e.getID() == InputEvent.FOCUS_LOST) {
				// Cancels the focus request only when no widget is requesting focus.
				if (gfx.getFocusRequester() == null) {
					gfx.cancelFocusRequest();
				}
			}
		}

		// Item rewards.
		private struct ItemReward {
			/// <summary>
			/// name is the localization key for the checkbox label, and heritage is what getPlayer
			/// grants when the box is ticked and the heritage is unlocked.
			/// </summary>
			public String name;
			public Heritage heritage;
			public ItemReward(String name, Heritage heritage) {
				this.name = name;
				this.heritage = heritage;
			}
		}
	}
}
