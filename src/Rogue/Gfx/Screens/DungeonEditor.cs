using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.XML;
using Rogue.Gfx.Windows;
using Rogue.Logic.Creatures;
using Rogue.Logic.Dungeons;
using UnityEngine;

namespace Rogue.Gfx.Screens
{
	/// <summary>
	/// The editor build's screen for painting dungeon maps and test-playing them.
	/// </summary>
	public class DungeonEditor : LayerAnim, InputListener
	{
		private const string TESTER = "[DungeonTester]";

		private PaintMode paintMode;
		// The map being edited. The editor keeps it, since resetSingletons clears the game's area.
		private Area area;

		//Widgets
		private DocumentBar documentBar;
		private ButtonAnim testPlayButton;
		private TileSelectWindow tileSelectWindow;

		public DungeonEditor() : base("DungeonEditor", 0, 0, LayerType.Screen, AnimObject.Align.TopLeft)
		{
			documentBar = new DocumentBar("dungeons");
			documentBar.addInputListener(this);
			addChild(documentBar);
			testPlayButton = new ButtonAnim("TestPlayButton", null, 20 + 8 * 160, 120, 150, FontDefines.DEFAULT_FONT, 26, Align.TopLeft);
			testPlayButton.addInputListener(this);
			testPlayButton.setEnabled(true);
			testPlayButton.setText(Localization.getString(StrCat.Buttons, "Test play"));
			addChild(testPlayButton);
			tileSelectWindow = new TileSelectWindow();
			addChild(tileSelectWindow);
			// A press on the map paints, and gives this screen the keys that scroll the map.
			setClickable(true);
			setFocusable(true);
			addInputListener(this);
			// Hidden until Main/Rogue.cs shows it; it checks isVisible to route Return.
			setVisible(false);
		}

		/// <summary>
		/// The tile select window stores the chosen tile here.
		/// </summary>
		public void setPaintMode(PaintMode paintMode)
		{
			this.paintMode = paintMode;
		}

		/// <summary>
		/// Shows the area map in its editable form, with selection and without prefabs.
		/// </summary>
		public void openMapEditor()
		{
			// The game's singletons are reset: the map shown is the editor's, seen by a tester.
			Singletons.area = area;
			Singletons.player = createTester();
			Singletons.areaAnim.setEditable(true);
			Singletons.areaAnim.setCenterPosition(area.getWidth() / 2, area.getHeight() / 2);
			Singletons.areaAnim.setVisible(true);
			Singletons.areaAnim.repaint();
			tileSelectWindow.show(screenWidth - 320, 400);
			// The window's mode, Floor until a tile is chosen, is the one painted.
			tileSelectWindow.setPaintMode(tileSelectWindow.getPaintMode());
		}

		public void closeMapEditor()
		{
			Singletons.areaAnim.setEditable(false);
			Singletons.areaAnim.setVisible(false);
			tileSelectWindow.hide();
		}

		public override void setVisible(bool visible)
		{
			base.setVisible(visible);
			// The constructor hides this screen before the bar is made.
			if (documentBar != null)
			{
				documentBar.setVisible(visible);
				if (!visible)
					closeMapEditor();
			}
		}

		/// <summary>
		/// A new hero with the average abilities, who is never saved.
		/// </summary>
		private static Player createTester()
		{
			Player player = new Player(TESTER, new List<Heritage>(), Player.HeroType.NormalRogue);
			player.setCompleted(Player.GameEvent.VERSION_218, true);
			player.setStrength(7);
			player.setAgility(7);
			player.setStamina(7);
			player.setCharisma(7);
			player.adjustHealth(player.getMaxHealth() - player.getHealth(), null);
			player.adjustEnergy(player.getMaxEnergy() - player.getEnergy());
			return player;
		}

		/// <summary>
		/// Starts the game on a copy of the map, at its way in. Main/Rogue.cs brings the tester
		/// back here when the game ends.
		/// </summary>
		private void testPlay()
		{
			Area map = new Area(area.toXMLTree().getRoot());
			Location location = map.getEntranceUp() ?? map.getPlayerSpawn();
			if (location == null)
			{
				DialogAnim.defaultDialog.setText(Localization.getString(StrCat.ErrorStrings, "The map has no way in."));
				DialogAnim.defaultDialog.setAction("MAP_EDITOR_ERROR");
				DialogAnim.defaultDialog.setVisible(true);
				return;
			}
			setVisible(false);
			Singletons.player = createTester();
			Singletons.createMerchandise();
			Singletons.createStashBoxes();
			Singletons.createStashBags();
			Singletons.setArea(map, location, false);
			Singletons.gameScreen.enterGame();
			Singletons.gameScreen.setVisible(true);
		}

		/// <summary>
		/// Paints the paint mode on the cell, with the game's own cell, tile and creature calls.
		/// </summary>
		private void paint(int x, int y)
		{
			switch (paintMode)
			{
				case PaintMode.Floor:
					area.setFloor(x, y, !area.isFloor(x, y));
					break;
				case PaintMode.Overlay:
					area.setOverlay(x, y, !area.isOverlay(x, y));
					break;
				case PaintMode.Lava:
				case PaintMode.Water:
					area.setChasm(x, y, !area.isChasm(x, y));
					area.setChasmType(paintMode == PaintMode.Lava ? ChasmType.Lava : ChasmType.Water);
					break;
				case PaintMode.Creature:
					area.addCreature(Creature.createRandomCreature(), x, y);
					break;
				default:
					Tile tile = createTile(x, y);
					if (tile == null)
						return;
					area.addTile(tile, x, y);
					break;
			}
			area.rebuild();
			Singletons.areaAnim.updateCreatureAnims();
			Singletons.areaAnim.repaint();
		}

		private Tile createTile(int x, int y)
		{
			switch (paintMode)
			{
				// Doors, gates and bridges are only ever read from maps.
				case PaintMode.Bridge: return createTile("bridge", 0);
				case PaintMode.Door: return createTile("door", Tile.CLOSABLE | Tile.CLOSED);
				case PaintMode.Gate: return createTile("gate", Tile.CLOSABLE | Tile.CLOSED);
				case PaintMode.Shroom: return new Shroom();
				case PaintMode.Blood: return new Blood();
				case PaintMode.ExitUp: return new Entrance(Entrance.LADDER_UP);
				case PaintMode.ExitDn: return new Entrance(Entrance.LADDER_DOWN);
				case PaintMode.Boulder: return new Boulder();
				case PaintMode.Lever: return new Lever();
				case PaintMode.Grave: return new Grave();
				case PaintMode.Torch:
					// A torch hangs on a wall and faces the floor, as addTorches hangs it.
					Direction direction = area.isFloor(x, y + 1) ? Direction.South : area.isFloor(x + 1, y) ? Direction.East :
							area.isFloor(x - 1, y) ? Direction.West : Direction.North;
					return new Torch(direction);
				case PaintMode.Storage: return new Storage();
				case PaintMode.Trainer: return new Trainer();
				case PaintMode.Trap: return new Trap();
				case PaintMode.Crusher: return new Trigger(Trigger.CRUSH);
				case PaintMode.Closer: return new Trigger(Trigger.GATE);
				case PaintMode.Alarmer: return new Trigger(Trigger.ALARM);
				case PaintMode.Sign: return new Sign();
				case PaintMode.Pillar: return new Pillar(PillarType.Intact);
			}
			return null;
		}

		private static Tile createTile(string name, long properties)
		{
			XMLNode node = new XMLNode(name);
			node.addAttribute("name", name);
			node.addAttribute("properties", properties.ToString());
			return Tile.createSubClass(node);
		}

		public void handleInputEvent(InputEvent e)
		{
			if (e.getID() == InputEvent.ACTION_EVENT)
			{
				string command = e.getText();
				if (command == null)
				{
					if (e.getSource() == testPlayButton && Singletons.areaAnim.isEditable())
						testPlay();
				}
				else if (command.CompareTo(DocumentBar.OPEN) == 0)
				{
					area = new Area(documentBar.getDocument().getRoot());
					openMapEditor();
				}
				else if (command.CompareTo(DocumentBar.NEW) == 0)
				{
					documentBar.create(new Area(MapType.Custom, MapSize.Small, 31, 31, OverlayType.Default).toXMLTree());
				}
				else if (command.CompareTo(DocumentBar.SAVE) == 0)
				{
					if (Singletons.areaAnim.isEditable())
						documentBar.save(area.toXMLTree());
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_FORWARD) == 0)
				{
					if (e.getSource() == documentBar)
						gfx.requestFocus(testPlayButton);
					else
						documentBar.focus();
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_BACKWARD) == 0)
				{
					if (e.getSource() == documentBar)
						gfx.requestFocus(testPlayButton);
					else
						documentBar.focus(true);
				}
				else if (command.CompareTo(FOCUS_TRAVERSE_ESCAPE) == 0)
				{
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				}
			}
			else if (e.getID() == InputEvent.FOCUS_LOST)
			{
				// A press on the palette asks the focus for nobody; the owner keeps it.
				if (gfx.getFocusRequester() == null)
					gfx.cancelFocusRequest();
			}
			else if (e.getSource() == this && (e.getID() == InputEvent.KEY_PRESSED || e.getID() == InputEvent.KEY_HELD_DOWN))
			{
				KeyCode key = e.getKey().keyCode;
				if (key == KeyCode.Escape)
					Singletons.client.handleGUIEvent(GUIEvent.Return);
				else if (key == KeyCode.Tab)
					documentBar.focus();
				else if (key == KeyCode.UpArrow || key == KeyCode.DownArrow)
					Singletons.areaAnim.move(0, key == KeyCode.UpArrow ? -1 : 1);
				else if (key == KeyCode.LeftArrow || key == KeyCode.RightArrow)
					Singletons.areaAnim.move(key == KeyCode.LeftArrow ? -1 : 1, 0);
			}
			else if (e.getSource() == this && e.getID() == InputEvent.MOUSE_PRESSED && e.getButton() == InputEvent.LEFT_BUTTON
					&& Singletons.areaAnim.isEditable())
			{
				// Rounds the offset from the screen's centre to the nearest cell, as the game
				// screen does.
				int rx = e.getX() - screenWidth / 2;
				int ry = e.getY() - screenHeight / 2;
				Location center = Singletons.areaAnim.getCenterPosition();
				int x = center.x + rx / 64 + rx % 64 / 32;
				int y = center.y + ry / 64 + ry % 64 / 32;
				if (x >= 0 && y >= 0 && x < area.getWidth() && y < area.getHeight())
					paint(x, y);
			}
		}
	}
}
