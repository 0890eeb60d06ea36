/*
 * Models a dungeon tile that either teaches talents or, as a pile of skulls, starts a trading card
 * game, with its subtype choosing its name, sprite, log text and behaviour. Use goes through the
 * Usable members: getUseDifficulty sets how hard the use is, and onUseSuccess or onUseFailure
 * return the log line and run side effects such as opening the trainer screen or launching a game
 * tier. Triggering through setTriggered also marks the tile broken, which makes it passable,
 * switches its sprite and text, and calls updatePrefab so a camp fire loses or regains its
 * animated fire. Only the camp fire keeps a live prefab, held in the prefab field.
 */
using Rogue.Logic.Creatures;
using Jaldalin.Gfx.Anims;
using Jaldalin.Utils;
using Jaldalin.XML;

namespace Rogue.Logic.Dungeons
{
    public class Trainer : Tile, Usable, Crushable
    {


        /// <summary>
        /// The no-argument form passes RNG.random(6) straight to setSubType, so the subtype is
        /// whatever that call returns.
        /// </summary>
        public Trainer() : this(RNG.random(6)) { }
        public Trainer(int subtype) : base(TileType.Trainer) { setSubType(subtype); }
        /// <summary>
        /// Adds nothing to what the base Tile copy constructor copies; duplicate() relies on it.
        /// </summary>
        public Trainer(Trainer trainer) : base(trainer) { } 
        public Trainer(XMLNode node) : base(TileType.Trainer) { fromXMLNode(node); }



        /// <summary>
        /// Steps subtypes 0 to 5 in a ring: from SPIRIT_TOTEM (5) the next value is 6, which equals
        /// TRAINER_TYPES and so wraps to TRAINING_DUMMY (0).
        /// </summary>
        public override void toggleSubType()
        {
            int newSubType = getSubType() + 1;
            if (newSubType == TRAINER_TYPES) { newSubType = TRAINING_DUMMY; }
            setSubType(newSubType);
        }

        public override Tile duplicate() { return new Trainer(this); }
        /// <summary>
        /// Each subtype owns a pair of sprite indices, intact then triggered, e.g. a triggered
        /// CAMP_FIRE gives 76 + 1 = 77. The pile of skulls doubles the offset, so its triggered
        /// sprite is 113 + 2 = 115. A subtype with no case returns -1.
        /// </summary>
        public override int getImageIndex()
        {
            int state = isTriggered() ? 1 : 0;
            switch (getSubType()) {
                case TRAINING_DUMMY:    return  68 + state;
                case ARCHERY_TARGET:    return 70 + state;
                case DARK_WELL: return 72 + state;
                case MAGICAL_ALTAR: return 74 + state;
                case CAMP_FIRE: return 76 + state;
                case SPIRIT_TOTEM: return 128 + state;
                case DINGBAT_WELL:  return  73 + state;
                case PILE_OF_SKULLS: return 113 + state * 2;
            }
            return -1;
        }


        /// <summary>
        /// While blinded the player only bumps into it; otherwise a triggered trainer is reported
        /// as doused for subtype 4 (CAMP_FIRE) or broken for any other, and an intact one yields
        /// null, so no log line is written.
        /// </summary>
        public override string onEntry()
        {
            if (Singletons.player.isBlinded())
            { return Localization.getString(StrCat.TileLogs, "You bump into something that feels like %s.",
                new object[] { getPrefixedName(false) }); }
            else if (isTriggered())
            { if (getSubType() == 4) return Localization.getString(StrCat.TileLogs, "You see a doused %s here.",
                    new object[] { getLocalizedName() });
            else return Localization.getString(StrCat.TileLogs, "You see a broken %s here.", new object[] { getLocalizedName() });
            }
            return null;
        }

        /// <summary>
        /// Same wording split as onEntry but without "here", and an intact trainer is described
        /// with its prefixed name instead of giving null.
        /// </summary>
        public override string onLook()
        {
            if (isTriggered())
            { 
                if (getSubType() == 4) return Localization.getString(StrCat.TileLogs, "You see a doused %s.", new object[] { getLocalizedName() });
                else return Localization.getString(StrCat.TileLogs, "You see a broken %s.", new object[] { getLocalizedName() });
            }
            else return Localization.getString(StrCat.TileLogs, "You see %s.", new object[] { getPrefixedName(false) });
        }


        /// <summary>
        /// Blocks movement until broken; setTriggered below always marks it broken, so triggering
        /// makes the tile walkable.
        /// </summary>
        public override bool isImpassable() { return !isBroken(); }

        //CAMP FIRE SPECIFIC:
        public override int getLightRadius()
        { 
            // Only an intact camp fire lights its surroundings, with radius 2; a doused fire and
            // every other subtype fall back to the base radius.
            if (getSubType() != CAMP_FIRE || isTriggered())
            { return base.getLightRadius(); }
            else return 2;
        }

        /// <summary>
        /// The base state is set first so that getLightRadius, called from updatePrefab, already
        /// sees the new state. setBroken(true) runs whatever state is passed.
        /// </summary>
        public override void setTriggered(bool state)
        { base.setTriggered(state); setBroken(true); updatePrefab(); }

        /// <summary>
        /// The base subtype is stored before the name is chosen; a subtype with no case keeps its
        /// previous name.
        /// </summary>
        public override void setSubType(int subtype)
        { base.setSubType(subtype);
        switch (subtype)
        { 
            case TRAINING_DUMMY: { setName("training dummy"); break; }
            case ARCHERY_TARGET:   { setName("archery target");   break; }
            case DARK_WELL: { setName("dark well"); break; }
            case MAGICAL_ALTAR: { setName("magical altar"); break; }
            case CAMP_FIRE: { setName("camp fire"); break; }
            case SPIRIT_TOTEM: { setName("spirit totem"); break; }
                case DINGBAT_WELL:  { setName("dingbat well");  break; }
                case PILE_OF_SKULLS: { setName("pile of skulls"); break; }
        }
        }

        /// <summary>
        /// Any existing prefab is detached and forgotten first, so a null argument simply removes
        /// the fire. A new prefab is kept only for subtype 4 (CAMP_FIRE): the tile's grid position
        /// is turned into pixels by areaAnim and the FIRE_PREFAB instance is placed there. For
        /// other subtypes the argument is dropped and the field stays null.
        /// </summary>
        public override void setPrefab(PrefabAnim prefab)
        {
            if (this.prefab != null) { this.prefab.setPrefab(null, 0, 0); this.prefab = null; }
            if (prefab != null)
            {
                string wallPrefabKey = null;
                int prefabPixelPositionX = Singletons.areaAnim.getPixelPositionX(getX());
                int prefabPixelPositionY = Singletons.areaAnim.getPixelPositionY(getY());
                if (getSubType() == 4) 
                { wallPrefabKey = FIRE_PREFAB; prefabPixelPositionX += 0; prefabPixelPositionY += 0; }
                if (wallPrefabKey != null)
                { this.prefab = prefab; prefab.setPrefab(Singletons.client.instantiate(wallPrefabKey), prefabPixelPositionX, prefabPixelPositionY); }
            }
        }


        /// <summary>
        /// Reacts only to a change: a prefab exists while the light radius is 0, or none exists
        /// while it is above 0. Repeated calls in the same state do nothing, so the fire is never
        /// instantiated twice.
        /// </summary>
        public override void updatePrefab()
        { 
            if (getSubType() == 4)
            {
                if (prefab != null && getLightRadius() == 0)
                { setPrefab(null); }
                else if (prefab == null && getLightRadius() > 0)
                { setPrefab(Singletons.areaAnim.getWallPrefab()); }
            }
        }

        //USABLE INTERFACE:
        public int getUseDifficulty(Creature creature)
        {
            // Difficulty is 16 for any triggered trainer, and for a spirit totem while the
            // SPIRIT_GUIDES statistic is 0 and the SPIRITUAL_GUIDANCE heritage is not completed;
            // otherwise it is 2. E.g. an intact totem with one spirit guide recorded gives 2.
            if ( (getSubType() == SPIRIT_TOTEM && Statistics.get(Statistic.SPIRIT_GUIDES) == 0 && !Achievements.isCompleted(Heritage.SPIRITUAL_GUIDANCE, false))
                || isTriggered())
            {   return 16;    }
            else return 2;
        }

        /// <summary>
        /// Ignores its argument, so the difficulty is always derived by getUseDifficulty.
        /// </summary>
        public void setUseDifficulty(int difficulty) { }
        public Damage getUseDamage() { return null; }
        public string onUseCriticalSuccess() { return onUseSuccess(); }
        public string onUseSuccess()
        {
            switch(getSubType())
            {
                case PILE_OF_SKULLS:
                    {
                        // The game needs a "Tragical Album" item whose subtype is at least 3;
                        // without it the tile stays intact and only the TRY_TO_PLAY_TCG line is
                        // returned.
                        Rogue.Logic.Items.Item theTragicalAlbum= Singletons.player.getItemArray().getFirstItem("Tragical Album", false);
                        if (theTragicalAlbum != null && theTragicalAlbum.getSubType() >= 3)
                        {
                            // Triggering breaks the skull pile, so it swaps to its broken sprite
                            // and cannot start another game.
                            setTriggered(true);
                            Singletons.areaAnim.repaint();
                            Tcg.TcgPlayer.initialize(Singletons.tcgAlbumWindow.getDeck());
                            int totalWins = Statistics.get(Statistic.TCG_GAMES_WON);
                            // The BEBE_LE_FROG heritage adds 13 wins, but only below 39. E.g. 30
                            // wins becomes 43 and reaches mythic, and 10 becomes 23, which gives
                            // normal.
                            if (Achievements.isCompleted(Heritage.BEBE_LE_FROG, false) && totalWins < 39)
                            { totalWins += 13; }

                            // The tutorial always comes first until its heritage is completed.
                            // Each further tier spans 13 wins, e.g. 20 wins gives normal and 40
                            // gives mythic, as does any higher count.
                            if (!Achievements.isCompleted(Heritage.TRAGICAL_GATHERING, false))
                            { Singletons.client.handleGUIEvent(GUIEvent.PlayTcgTutorial); }
                            else if (totalWins < 13)
                            { Singletons.client.handleGUIEvent(GUIEvent.PlayTcgCasual); }
                            else if (totalWins < 26)
                            { Singletons.client.handleGUIEvent(GUIEvent.PlayTcgNormal); }
                            else if (totalWins < 39)
                            { Singletons.client.handleGUIEvent(GUIEvent.PlayTcgHeroic); }
                            else
                            { Singletons.client.handleGUIEvent(GUIEvent.PlayTcgMythic); }
                            return Localization.getString(StrCat.TileLogs, Localization.PLAY_TRAGICAL_GATHERING, new object[] { getTheName(false) });
                        }
                        return Localization.getString(StrCat.TileLogs, Localization.TRY_TO_PLAY_TCG, new object[] { getTheName(false) }); }
                default:
                    {
                        // Training goes ahead only while the player has more talent choices than
                        // known talents; the trainer screen is shown before the message is
                        // returned. The trainer itself is not triggered by this.
                        if (Singletons.player.getTalentChoices() > Singletons.player.getNumberOfKnownTalents())
                        {
                            Singletons.gameScreen.showTrainer(this);
                            switch (getSubType())
                            {
                                case TRAINING_DUMMY:
                                case ARCHERY_TARGET: return Localization.getString(StrCat.TileLogs, Localization.BEGIN_TO_PRACTICE, new object[] { getTheName(false) });
                                case DARK_WELL: return Localization.getString(StrCat.TileLogs, Localization.LOOK_INTO_THE_DEPTHS, new object[] { getTheName(false) });
                                case MAGICAL_ALTAR:
                                case CAMP_FIRE: return Localization.getString(StrCat.TileLogs, Localization.CONTEMPLATE_THOUGHTS, new object[] { getTheName(false) });
                                case SPIRIT_TOTEM: return Localization.getString(StrCat.TileLogs, Localization.DELVE_IN_YOUR_THOUGHTS, new object[] { getTheName(false) });
                                case DINGBAT_WELL: return Localization.getString(StrCat.TileLogs, Localization.MARVEL_DINGBAT_WELL, new object[] { getTheName(false) });
                            }
                        }
                        else
                        {
                            // With no spare talent choice, each subtype gives its "try to" line; a
                            // subtype with no case breaks out and the method returns null.
                            switch (getSubType())
                            {
                                case TRAINING_DUMMY:
                                case ARCHERY_TARGET: return Localization.getString(StrCat.TileLogs, Localization.TRY_TO_PRACTICE, new object[] { getTheName(false) });
                                case DARK_WELL: return Localization.getString(StrCat.TileLogs, Localization.TRY_TO_LOOK_INTO, new object[] { getTheName(false) });
                                case MAGICAL_ALTAR:
                                case CAMP_FIRE: return Localization.getString(StrCat.TileLogs, Localization.TRY_TO_CONTEMPLATE, new object[] { getTheName(false) });
                                case SPIRIT_TOTEM: return Localization.getString(StrCat.TileLogs, Localization.TRY_TO_DELVE_IN, new object[] { getTheName(false) });
                                case DINGBAT_WELL: return Localization.getString(StrCat.TileLogs, Localization.TRY_TO_MARVEL, new object[] { getTheName(false) });
                            }
                        }
                        break;
                    }
            }
            return null;
        }


        public string onUseFailure() {
            // DARK_WELL, DINGBAT_WELL and any unlisted subtype reach the default and give null.
            switch(getSubType())
            {
                case TRAINING_DUMMY:
                case ARCHERY_TARGET:
                case MAGICAL_ALTAR:
                    { return Localization.getString(StrCat.TileLogs,  //broken, can't teach you anything.
                        Localization.BROKEN_CANT_TEACH_YOU, new object[] { getLocalizedName() }); }
                case CAMP_FIRE: { return Localization.getString(StrCat.TileLogs, //doused, can't teach you anything.
                        Localization.DOUSED_CANT_TEACH_YOU, new object[] { getLocalizedName() }); }
                case SPIRIT_TOTEM:
                    {
                        // An intact totem that fails the use is reported as a lack of spiritual
                        // attunement, matching the higher difficulty getUseDifficulty gives an
                        // unattuned player.
                        if (isTriggered())
                        {return Localization.getString(StrCat.TileLogs, //broken, can't teach you anything.
                        Localization.BROKEN_CANT_TEACH_YOU, new object[] { getLocalizedName() });}
                        else{return Localization.getString(StrCat.TileLogs, Localization.NOT_SPIRITUALLY_ATTUNED);}
                    }
                case PILE_OF_SKULLS: // broken, can't play tcg.
                    {return Localization.getString(StrCat.TileLogs, Localization.BROKEN_CANT_PLAY_TCG, new object[]{getLocalizedName()});}
                default: return null;
            }
        }
        public string onUseCriticalFailure() { return null; }
        public string onUseCauseOfDeath() { return null; }

        //CRUSHABLE INTERFACE:
        public string onCrush(bool thePrefix)
        {
            // Only an unbroken trainer produces a line; thePrefix selects the "the boulder"
            // wording over "a boulder". A broken one returns null.
            if (!isBroken())
            {
                if (thePrefix) { return Localization.getString(StrCat.TileLogs, Localization.THE_BOULDER_BREAKS_TILE, new object[] { getPrefixedName(false) }); }
                else return Localization.getString(StrCat.TileLogs, Localization.A_BOULDER_BREAKS_TILE, new object[] { getPrefixedName(false) });
            }
            return null;
        }
        /// <summary>
        /// These three flags ask for the tile to be triggered, neither broken nor removed, and
        /// setTriggered marks it broken in any case.
        /// </summary>
        public bool breakOnCrush() { return false; }
        public bool removeOnCrush() { return false; }
        public bool triggerOnCrush() { return true; }


        /// <summary>
        /// Counts subtypes 0 to 5 and is the wrap point in toggleSubType; DINGBAT_WELL and
        /// PILE_OF_SKULLS lie beyond it.
        /// </summary>
        public const int TRAINER_TYPES = 6;
        public const int TRAINING_DUMMY = 0;
        public const int ARCHERY_TARGET = 1;
        public const int DARK_WELL = 2;
        public const int MAGICAL_ALTAR = 3;
        public const int CAMP_FIRE = 4;
        public const int SPIRIT_TOTEM = 5;
        public const int DINGBAT_WELL = 6;
        public const int PILE_OF_SKULLS = 7;

        /// <summary>
        /// Key handed to client.instantiate in setPrefab for the camp fire.
        /// </summary>
        private static string FIRE_PREFAB = "rogue/prefabs/campFire";

        /// <summary>
        /// The fire prefab currently attached; it is null whenever no fire animation is shown.
        /// </summary>
        private PrefabAnim prefab = null;
    }
}
