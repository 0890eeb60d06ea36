using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Jaldalin.Gfx;

namespace Host {
	/**
	 * <summary>Does the engine's part for the game's scene: builds it (a GameObject with the Sequencer and
	 * Main.Rogue), calls Awake and Start once and then one Update a frame, and turns input lines into key and
	 * mouse input.</summary>
	 * <remarks>A line is a KeyCode name (pressed one frame, released the next), <c>click X Y</c> (the mouse
	 * moved to X,Y in screen pixels from the top left, then its left button pressed one frame and released the
	 * next) or <c>type TEXT</c> (Input.inputString for one frame). A line waits, as a user would, until the game
	 * can take it: a key or text until something holds the focus, a click until something lies under the
	 * mouse.</remarks>
	 */
	public class GameHost {

		public const float FRAME_TIME = 1f / 60f;

		public Sequencer sequencer;
		public Main.Rogue rogue;

		private Component[] components;
		private readonly Queue<string> lines = new Queue<string>();
		private string pressed;
		private bool moved;
		private int frames;

		/** <summary>Builds the scene and calls Awake and Start, as the engine does when it loads the scene.</summary> */
		public void start() {
			GameObject scene = new GameObject("Rogue");
			sequencer = scene.AddComponent<Sequencer>();
			rogue = scene.AddComponent<Main.Rogue>();
			rogue.sequencer = sequencer;
			components = new Component[] { sequencer, rogue };
			call("Awake");
			call("Start");
			call("OnApplicationFocus", true);
		}

		public void feed(string line) {
			if (line.Trim().Length > 0) {
				lines.Enqueue(line.Trim());
			}
		}

		/** <summary>Whether every fed line has been pressed and released.</summary> */
		public bool isIdle() {
			return lines.Count == 0 && pressed == null;
		}

		/** <summary>Runs one frame; false once the game has quit.</summary> */
		public bool frame() {
			Time.time = ++frames * FRAME_TIME;
			if (pressed != null) {
				press(pressed, false);
				pressed = null;
			} else if (lines.Count > 0 && isReady(lines.Peek())) {
				pressed = lines.Dequeue();
				press(pressed, true);
			}
			call("Update");
			Input.endFrame();
			if (Application.quitRequested) {
				call("OnApplicationQuit");
				return false;
			}
			if (SceneManager.loadRequest != null) {
				SceneManager.loadRequest = null;
				start();
			}
			return true;
		}

		private bool isReady(string line) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words[0] == "click") {
				if (!moved) {
					Input.mousePosition = new Vector3(int.Parse(words[1]), Screen.height - int.Parse(words[2]), 0f);
					moved = true;
					return false;
				}
				if (sequencer.getMouseOver() == null) {
					return false;
				}
				moved = false;
				return true;
			}
			return sequencer.getFocusOwner() != null;
		}

		private void press(string line, bool down) {
			string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words[0] == "click") {
				if (down) {
					Input.setMouseButtonDown(0);
				} else {
					Input.setMouseButtonUp(0);
				}
			} else if (words[0] == "type") {
				if (down) {
					Input.inputString = words.Length > 1 ? words[1] : "";
				}
			} else {
				KeyCode key = Enum.Parse<KeyCode>(words[0]);
				if (down) {
					Input.setKeyDown(key);
				} else {
					Input.setKeyUp(key);
				}
			}
		}

		/** <summary>Calls the named engine message (public or private) on each component that defines it.</summary> */
		private void call(string message, params object[] args) {
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			foreach (Component c in components) {
				MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, types);
				method?.Invoke(c, args);
			}
		}
	}
}
