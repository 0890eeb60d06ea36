/*
 * Defines a sign tile that the player can read, look at or kick apart, and that is marked
 * burnable. Its broken state drives most answers: a broken sign is passable, shows the other
 * image, is rated 16 to read and describes itself as broken, while an intact one blocks movement
 * and reports its text.
 */
using System;
using Jaldalin.XML;
using Jaldalin.Utils;
using Jaldalin.Gfx.Anims;
using Rogue.Logic.Creatures;
using Rogue.Logic.Items;

namespace Rogue.Logic.Dungeons {
	public class Sign:Tile, Usable, Breakable {

		public Sign():base(TileType.Sign) {
			setName("sign");
			setBurnable(true);
		}

		public Sign(Sign sign):base(sign) {}

		/// <summary>
		/// Unlike the default constructor, this sets neither the name nor the burnable flag;
		/// everything beyond the tile type is left to fromXMLNode.
		/// </summary>
		public Sign(XMLNode node):base(TileType.Sign) {
			fromXMLNode(node);				
		}

		public override Tile duplicate() {
			return new Sign(this);
		}

		public override int getImageIndex() {
			return isBroken()? 65: 64;
		}

		public override string onEntry() {
			if(!Singletons.player.isBlinded() && isBroken()) {
				return Localization.getString(StrCat.TileLogs, "You see a broken %s here.", getLocalizedName().ToLower());
			}
			return null;
		}

		public override string onLook() {
			if(isBroken()) {
				return Localization.getString(StrCat.TileLogs, "You see a broken %s.", getLocalizedName().ToLower());
			}
			// The description doubles as the sign's text, and a null description means a blank
			// sign.
			if(getDesc() != null) {
				return Localization.getString(StrCat.TileLogs, "You see %s that says: %s", getPrefixedName(false), "$6" + getDesc());
			}
			return Localization.getString(StrCat.TileLogs, "You see a blank %s.", getLocalizedName().ToLower());
		}

		public override bool isImpassable() {	
			return !isBroken();
		}

		public Damage getUseDamage() {
			return null;
		}

		/// <summary>
		/// Reading an intact sign is rated 2 and a broken one 16. The setter below ignores its
		/// argument, so these values stay fixed.
		/// </summary>
		public int getUseDifficulty(Creature creature) {
			return isBroken()? 16: 2;
		}

		public void setUseDifficulty(int difficulty) {}

		public string onUseCriticalSuccess() {
			return onUseSuccess();
		}

		public string onUseSuccess() {
			if(getDesc() != null) {
				// The text is first looked up as a key among the sign texts and, when that lookup
				// returns null, printed as stored.
				return Localization.getString(StrCat.TileLogs, "%s says: $6%s", getTheName(true), Localization.getString(StrCat.SignTexts, getDesc()) ?? getDesc());
			}
			return Localization.getString(StrCat.TileLogs, "%s is blank.", getTheName(true));
		}

		public string onUseFailure() {
			return Localization.getString(StrCat.UseLogs, "You admire the broken %s.", getLocalizedName().ToLower());
		}

		public string onUseCriticalFailure() {
			return null;
		}
		
		public string onUseCauseOfDeath() {
			return null;
		}

		/// <summary>
		/// Kicking deals D3 damage and is rated 6 while intact, 16 once already broken.
		/// </summary>
		public Damage getBreakDamage() {
			return new Damage("D3");
		}

		public int getBreakDifficulty() {
			return isBroken()? 16: 6;
		}

		public void setBreakDifficulty(int difficulty) {}
		
		public string onBreakSuccess() {
			SoundDefines.playSound(Sound.BreakSolid);
			return Localization.getString(StrCat.TileLogs, Localization.KICK_CRACKS_TO_PIECES, getTheName(false));
		}

		public string onBreakFailure() {
			return Localization.getString(StrCat.TileLogs, Localization.KICK_DOESNT_BUDGE, getTheName(false));
		}

		public string onBreakCriticalFailure() {
			return Localization.getString(StrCat.TileLogs, Localization.KICK_TRIP_OVER, getTheName(false));
		}	

		public string onBreakCauseOfDeath() {
			return Localization.getString(StrCat.CauseOfDeath, Localization.COD_BREAK_SIGN, Localization.getPronounString(Pronoun.He));
		}
    
    }
}
