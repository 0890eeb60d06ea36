/*
 * Walks the player through mapping a gamepad one control at a time in a modal dialog, and writes
 * the result to gamepad.xml. show opens the dialog and resets the session state. handleInputEvent
 * moves from the start screen to the first step on OK, saves and closes on OK once finished, and
 * closes without saving on escape. In between, processGamepadInput is polled and asks
 * getGamepadData for an axis or button, excluding the control recorded by the previous step. Each
 * hit fills the next of the 24 data slots, shows the next prompt and advances mode; saveData
 * writes the slots out in that order.
 */
using UnityEngine;

using Jaldalin.Gfx.Anims;
using Jaldalin.XML;
using Jaldalin.Utils;

namespace Jaldalin.Gfx {
	public class Calibrator : InputListener {
		
		/// <summary>
		/// The steps follow this order: step N of the twenty-four after Calibrate stores data[N-1]
		/// and then shows infoTexts[N].
		/// </summary>
		private enum CalibtrationMode {
			Undefined,
			Calibrate,
			LeftTrigger, RightTrigger, LeftBumper, RightBumper,
			ArrowPadNorth, ArrowPadEast, ArrowPadSouth, ArrowPadWest,
			LeftStickNorth, LeftStickEast, LeftStickSouth, LeftStickWest, LeftStickButton,
			RightStickNorth, RightStickEast, RightStickSouth, RightStickWest, RightStickButton,
			ButtonPadNorth, ButtonPadEast, ButtonPadSouth, ButtonPadWest,
            GamepadInfo, OptionsMenu,
			Finished
		}
		
		private const int INPUT_AXES = 16; // We support up to 16 Axes
		
		private CalibtrationMode mode;
		private Sequencer sequencer;
		private AnimObject focusTarget;
		private string[] infoTexts;
		/// <summary>
		/// One recorded control per step. A slot stays null until its step is reached, and each
		/// step reads the previous slot to know what to ignore.
		/// </summary>
		private GamepadData[] data;
		/// <summary>
		/// Axes that read exactly -1 when OK was pressed on the start screen; getGamepadData treats
		/// them as triggers resting at -1 and accepts them once they rise above it.
		/// </summary>
		private bool[] triggerAxes;
		/// <summary>
		/// Set during a trigger step to an axis seen at the opposite extreme; it is then skipped in
		/// every later read, since only show clears it.
		/// </summary>
		private string counterAxis;

        private KeyCode[] KEY_CODES = new KeyCode[] {
            KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3,
            KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton6, KeyCode.JoystickButton7,
            KeyCode.JoystickButton8, KeyCode.JoystickButton9, KeyCode.JoystickButton10, KeyCode.JoystickButton11,
            KeyCode.JoystickButton12, KeyCode.JoystickButton13, KeyCode.JoystickButton14, KeyCode.JoystickButton15,
            KeyCode.JoystickButton16, KeyCode.JoystickButton17, KeyCode.JoystickButton18, KeyCode.JoystickButton19
        };

		public Calibrator() {
			mode = CalibtrationMode.Undefined;
		}

		/// <summary>
		/// Does nothing when no default dialog exists, leaving mode unchanged. infoTexts needs at
		/// least 26 entries: 0 to 24 are step prompts and 25 is the start text.
		/// </summary>
		public void show(Sequencer sequencer, AnimObject focusTarget, string[] infoTexts) {
			if(DialogAnim.defaultDialog != null) {
				mode = CalibtrationMode.Calibrate;
				this.sequencer = sequencer;
				this.focusTarget = focusTarget;
				this.infoTexts = infoTexts;
				data = new GamepadData[24];	// always add 24 items, even if they are not read (they may be set to null)
				triggerAxes = new bool[INPUT_AXES];
				counterAxis = null;

				sequencer.setGamepadType(GamepadType.Calibrate);

				DialogAnim.defaultDialog.addInputListener(this);
				DialogAnim.defaultDialog.setText(infoTexts[25]); // calibration start
				DialogAnim.defaultDialog.setVisible(true);
			}
		}
		
		/// <summary>
		/// Ends the session in any mode. The data array is written out only by saveData, which runs
		/// before this on OK in Finished.
		/// </summary>
		public void hide() {
			DialogAnim.defaultDialog.removeInputListener(this);
			DialogAnim.defaultDialog.setVisible(false);
			mode = CalibtrationMode.Undefined;
			sequencer.requestFocus(focusTarget);
			sequencer.setGamepadType(GamepadType.Custom);	// reset gamepad type
		}
		
		/// <summary>
		/// Each call performs at most one step: it reads input once, and only when that read
		/// returns something does it store the slot, show the next prompt and advance. Passing the
		/// previous slot's axis and key as ignore values keeps a control still held from the last
		/// step from being taken again. North and west use a limit of -1, east and south +1.
		/// </summary>
		public void processGamepadInput() {
			// start 0
			if (mode == CalibtrationMode.Calibrate) {
			}
			
			// left trigger (1)
			else if (mode == CalibtrationMode.LeftTrigger) {
				// Only the two trigger steps pass trigger = true, which lets a resting trigger
				// axis be picked up and sets an opposite-extreme axis aside as counterAxis instead
				// of taking it inverted.
				GamepadData gamepadData = getGamepadData(1f, null, 0, true);
				if (gamepadData != null) {
					data[0] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[1]); // right trigger
					mode = CalibtrationMode.RightTrigger;
				}
			}
			
			// right trigger (2)
			else if (mode == CalibtrationMode.RightTrigger) {
				// With the ignore pair equal to data[0], getGamepadData may take a flagged trigger
				// axis other than data[0].axis.
				GamepadData gamepadData = getGamepadData(1f, data[0].axis, data[0].keyCode, true);
				if (gamepadData != null) {
					data[1] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[2]); // top left
					mode = CalibtrationMode.LeftBumper;
				}
			}
			
			// top left (3)
			else if (mode == CalibtrationMode.LeftBumper) {
				// From here on trigger is false, so an axis at -limit is taken inverted, and
				// buttons are read only when no axis matched.
				GamepadData gamepadData = getGamepadData(1f, data[1].axis, data[1].keyCode);
				if (gamepadData != null) {
					data[2] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[3]); // top right
					mode = CalibtrationMode.RightBumper;
				}
			}
			
			// top right (4)
			else if (mode == CalibtrationMode.RightBumper) {
				GamepadData gamepadData = getGamepadData(1f, data[2].axis, data[2].keyCode);
				if (gamepadData != null) {
					data[3] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[4]); // arrow pad north
					mode = CalibtrationMode.ArrowPadNorth;
				}
			}
			
			// arrow pad N (5)
			else if (mode == CalibtrationMode.ArrowPadNorth) {
				// Worked case: if up on the pad makes Axis7 read -1, the result is Axis7 with
				// invert false; if it reads +1, it is Axis7 with invert true.
				GamepadData gamepadData = getGamepadData(-1f, data[3].axis, data[3].keyCode);
				if (gamepadData != null) {
					data[4] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[5]); // arrow pad east
					mode = CalibtrationMode.ArrowPadEast;
				}
			}
			
			// arrow pad E (6)
			else if (mode == CalibtrationMode.ArrowPadEast) {
				GamepadData gamepadData = getGamepadData(1f, data[4].axis, data[4].keyCode);
				if (gamepadData != null) {
					data[5] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[6]); // arrow pad south
					mode = CalibtrationMode.ArrowPadSouth;
				}
			}
			
			// arrow pad S (7)
			else if (mode == CalibtrationMode.ArrowPadSouth) {
				GamepadData gamepadData = getGamepadData(1f, data[5].axis, data[5].keyCode);
				if (gamepadData != null) {
					data[6] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[7]); // arrow pad west
					mode = CalibtrationMode.ArrowPadWest;
				}
			}
			
			// arrow pad W (8)
			else if (mode == CalibtrationMode.ArrowPadWest) {
				GamepadData gamepadData = getGamepadData(-1f, data[6].axis, data[6].keyCode);
				if (gamepadData != null) {
					data[7] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[8]); // left stick north
					mode = CalibtrationMode.LeftStickNorth;
				}
			}
			
			// left stick N (9)
			else if (mode == CalibtrationMode.LeftStickNorth) {
				GamepadData gamepadData = getGamepadData(-1f, data[7].axis, data[7].keyCode);
				if (gamepadData != null) {
					data[8] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[9]); // left stick east
					mode = CalibtrationMode.LeftStickEast;
				}
			}
			
			// left stick E (10)
			else if (mode == CalibtrationMode.LeftStickEast) {
				GamepadData gamepadData = getGamepadData(1f, data[8].axis, data[8].keyCode);
				if (gamepadData != null) {
					data[9] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[10]); // left stick south
					mode = CalibtrationMode.LeftStickSouth;
				}
			}
			
			// left stick S (11)
			else if (mode == CalibtrationMode.LeftStickSouth) {
				GamepadData gamepadData = getGamepadData(1f, data[9].axis, data[9].keyCode);
				if (gamepadData != null) {
					data[10] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[11]); // left stick west
					mode = CalibtrationMode.LeftStickWest;
				}
			}
			
			// left stick W (12)
			else if (mode == CalibtrationMode.LeftStickWest) {
				GamepadData gamepadData = getGamepadData(-1f, data[10].axis, data[10].keyCode);
				if (gamepadData != null) {
					data[11] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[12]); // left stick button
					mode = CalibtrationMode.LeftStickButton;
				}
			}
			
			// left stick button (13)
			else if (mode == CalibtrationMode.LeftStickButton) {
				// A stick click has no axis of its own, so this step normally ends on a button;
				// any unflagged axis other than the ignored one at exactly +1 or -1 wins over
				// buttons.
				GamepadData gamepadData = getGamepadData(1f, data[11].axis, data[11].keyCode);
				if (gamepadData != null) {
					data[12] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[13]); // right stick north
					mode = CalibtrationMode.RightStickNorth;
				}
			}
			
			// right stick N (14)
			else if (mode == CalibtrationMode.RightStickNorth) {
				GamepadData gamepadData = getGamepadData(-1f, data[12].axis, data[12].keyCode);
				if (gamepadData != null) {
					data[13] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[14]); // right stick east
					mode = CalibtrationMode.RightStickEast;
				}
			}
			
			// right stick E (15)
			else if (mode == CalibtrationMode.RightStickEast) {
				GamepadData gamepadData = getGamepadData(1f, data[13].axis, data[13].keyCode);
				if (gamepadData != null) {
					data[14] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[15]); // right stick south
					mode = CalibtrationMode.RightStickSouth;
				}
			}
			
			// right stick S (16)
			else if (mode == CalibtrationMode.RightStickSouth) {
				GamepadData gamepadData = getGamepadData(1f, data[14].axis, data[14].keyCode);
				if (gamepadData != null) {
					data[15] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[16]); // right stick west
					mode = CalibtrationMode.RightStickWest;
				}
			}
			
			// right stick W (17)
			else if (mode == CalibtrationMode.RightStickWest) {
				GamepadData gamepadData = getGamepadData(-1f, data[15].axis, data[15].keyCode);
				if (gamepadData != null) {
					data[16] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[17]); // right stick button
					mode = CalibtrationMode.RightStickButton;
				}
			}
			
			// right stick button (18)
			else if (mode == CalibtrationMode.RightStickButton) {
				GamepadData gamepadData = getGamepadData(1f, data[16].axis, data[16].keyCode);
				if (gamepadData != null) {
					data[17] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[18]); // button area north
					mode = CalibtrationMode.ButtonPadNorth;
				}
			}
			
			// button area N (19)
			else if (mode == CalibtrationMode.ButtonPadNorth) {
				GamepadData gamepadData = getGamepadData(1f, data[17].axis, data[17].keyCode);
				if (gamepadData != null) {
					data[18] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[19]); // button area east
					mode = CalibtrationMode.ButtonPadEast;
				}
			}
			
			// button area E (20)
			else if (mode == CalibtrationMode.ButtonPadEast) {
				GamepadData gamepadData = getGamepadData(1f, data[18].axis, data[18].keyCode);
				if (gamepadData != null) {
					data[19] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[20]); // button area south
					mode = CalibtrationMode.ButtonPadSouth;
				}
			}
			
			// button area S (21)
			else if (mode == CalibtrationMode.ButtonPadSouth) {
				GamepadData gamepadData = getGamepadData(1f, data[19].axis, data[19].keyCode);
				if (gamepadData != null) {
					data[20] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[21]); // button area west
					mode = CalibtrationMode.ButtonPadWest;
				}
			}
			
			// button area W (22)
			else if (mode == CalibtrationMode.ButtonPadWest) {
				GamepadData gamepadData = getGamepadData(1f, data[20].axis, data[20].keyCode);
				if (gamepadData != null) {
					data[21] = gamepadData;
					DialogAnim.defaultDialog.setText(infoTexts[22]); // gamepad info
					mode = CalibtrationMode.GamepadInfo;
				}
			}
            
            // GamepadInfo (23)
            else if (mode == CalibtrationMode.GamepadInfo) {
                GamepadData gamepadData = getGamepadData(1f, data[21].axis, data[21].keyCode);
                if (gamepadData != null) {
                    data[22] = gamepadData;
                    DialogAnim.defaultDialog.setText(infoTexts[23]); // options menu
                    mode = CalibtrationMode.OptionsMenu;
                }
            }

            // OptionsMenu (24)
            else if (mode == CalibtrationMode.OptionsMenu) {
                GamepadData gamepadData = getGamepadData(1f, data[22].axis, data[22].keyCode);
                if (gamepadData != null) {
                    data[23] = gamepadData;
                    DialogAnim.defaultDialog.setText(infoTexts[24]); // calibration end
                    // Finished has no branch in this chain, so later calls change nothing until OK
                    // is pressed.
                    mode = CalibtrationMode.Finished;
                }
            }
		}
		
		/// <summary>
		/// Returns the control found on this read, or null. Axes Axis1 to Axis16 are scanned, then
		/// buttons, and a later match overwrites an earlier one, so the highest-numbered hit wins.
		/// Values must equal the limit exactly, so a partly pushed stick is not taken.
		/// Input.GetAxis needs these sixteen axis names defined in the input settings.
		/// </summary>
		private GamepadData getGamepadData(float limit, string ignoreAxis, KeyCode ignoreKey, bool trigger = false) {
			// Read axis data
			string axis = null;
			bool invert = false;
			// 0 is KeyCode.None, which is not among KEY_CODES, so it means no button both here and
			// as ignoreKey.
			KeyCode keyCode = 0;
			
			for (int i = 0; i < INPUT_AXES; i++) {
				string str = "Axis" + (i+1);
				if (!triggerAxes[i]) {
					if((ignoreAxis == null || str.CompareTo(ignoreAxis) != 0) && (counterAxis == null || str.CompareTo(counterAxis) != 0)) {
						if(Input.GetAxis(str) == limit) {
							axis = str;
						}
						else if(Input.GetAxis(str) == -limit) {
							// In a trigger step an axis at the opposite extreme is set aside
							// rather than accepted, and stays excluded for the remaining steps.
							if(trigger) {
								counterAxis = str;
							}
							else {
								axis = str;
								invert = true;
							}
						}
					}
				}
				else if(Input.GetAxis(str) > -1) {
					// trigger
					if(ignoreAxis == null && ignoreKey == 0) {
						// With no ignore values, as in the left trigger step, any flagged axis
						// that has left its resting -1 is taken.
						axis = str;
					}
					else if(data[0] != null && ignoreAxis == data[0].axis && ignoreKey == data[0].keyCode && str.CompareTo(ignoreAxis) != 0) {
						// Only the right trigger step passes data[0]'s pair, so this takes a moved
						// trigger axis that is not the left trigger's.
						axis = str;
					}
				}
			}

            // During trigger steps buttons are read even when an axis matched, so the result can
            // carry both. GetKeyDown is true only in the frame a button goes down, so a held
            // button is not reported again.
            if(axis == null || trigger) {
                // Read button data
                for (int i = 0; i < KEY_CODES.Length; i++) {
                    if (KEY_CODES[i] != ignoreKey && Input.GetKeyDown(KEY_CODES[i])) {
                        keyCode = KEY_CODES[i];
                    }
                }
            }

            if (axis != null || keyCode != 0) {
                GamepadData gamepadData = new GamepadData(axis, invert, keyCode);
                return gamepadData;
            }
            else {
                return null;
            }
		}
		
		/// <summary>
		/// Only reached in Finished, when all 24 slots are set. Each slot becomes one input
		/// element: axis and inv (True or False) only when an axis was recorded, and key always, as
		/// the integer KeyCode, 0 for no button.
		/// </summary>
		private void saveData() {
			XMLTree tree = new XMLTree("<gamepad type=\"Custom\"/>");

			for (int i = 0; i < 24; i ++) {
				XMLNode child = new XMLNode("input");
				if(data[i].axis != null) {
					child.addAttribute("axis", data[i].axis);
					child.addAttribute("inv", data[i].invert+"");
				}
				child.addAttribute("key", (int)data[i].keyCode+"");
				tree.getRoot().addChild(child);
			}
				
			FileManager.writeFile("gamepad.xml", tree.ToString());
			
			// Runs after the write, with gamepad.xml already holding this mapping.
			Gamepad.initialize();
		}
		
		/// <summary>
		/// Handles action events only: null text is the dialog's OK, FOCUS_TRAVERSE_ESCAPE is back.
		/// OK on the start screen begins the steps, OK after the last step saves and closes, and OK
		/// in any other mode is ignored.
		/// </summary>
		public void handleInputEvent(InputEvent e) {
			if (e.getID() == InputEvent.ACTION_EVENT) {
				string cmd = e.getText();
				if (cmd == null) {
					// Center btn 'Ok'
					if(mode == CalibtrationMode.Calibrate) {
						// Store which axis triggers have held down during calibration
						for (int i = 0; i < INPUT_AXES; i++) {
							string str = "Axis" + (i+1);
							// Any axis at exactly -1 now, including a stick held fully, is flagged
							// and handled as a trigger in every later step.
							if(Input.GetAxis(str) == -1) {
								triggerAxes[i] = true;
							}
						}
						DialogAnim.defaultDialog.setText(infoTexts[0]); // continuing with left trigger..
						mode = CalibtrationMode.LeftTrigger;
					}
					else if(mode == CalibtrationMode.Finished) {
						saveData();
						hide();
					}
				}
				else if (cmd.CompareTo("FOCUS_TRAVERSE_ESCAPE") == 0) {
					// Back btn 'Close'
					hide();
				}
			}
		}
	}
}
