using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Net;
using Jaldalin.Utils;
using Jaldalin.XML;
using UnityEngine;
using Xunit;

/** The framework's rules the game's jobs rest on: parsing saves, known-bit sets, input and focus, timers, mutators, sockets, files. */
[Collection("Game")]
public class FrameworkRuleTests : InputListener, TimerListener, AnimListener, SocketListener, IDisposable
{
	private class Known : BitStorage
	{
		public override int getEntries() => 10;
	}

	private readonly Sequencer oldGfx = AnimObject.gfx;
	private readonly float oldTime = Time.time;
	private readonly Sequencer sequencer;
	private readonly List<string> log = new List<string>();
	private readonly List<SocketEvent> socketEvents = new List<SocketEvent>();
	private AnimObject redirectTo;
	private bool keepFocus;

	public FrameworkRuleTests()
	{
		Time.time = 0f;
		sequencer = new GameObject("Scene").AddComponent<Sequencer>();
		sequencer.Awake();
	}

	public void Dispose()
	{
		Input.endFrame();
		AnimObject.gfx = oldGfx;
		Time.time = oldTime;
	}

	void InputListener.handleInputEvent(InputEvent e)
	{
		string name = e.getSource().getName();
		switch (e.getID())
		{
			case InputEvent.MOUSE_PRESSED:
				log.Add(name + " pressed " + e.getX() + "," + e.getY());
				break;
			case InputEvent.KEY_PRESSED:
				log.Add(name + " key");
				if (redirectTo != null)
					sequencer.requestFocus(redirectTo);
				break;
			case InputEvent.KEY_RELEASED:
				log.Add(name + " released");
				break;
			case InputEvent.FOCUS_GAINED:
				log.Add(name + " gained");
				break;
			case InputEvent.FOCUS_LOST:
				log.Add(name + " lost");
				// As the game's windows do: a click on nothing focusable keeps the focus where it is.
				if (keepFocus && sequencer.getFocusRequester() == null)
					sequencer.cancelFocusRequest();
				break;
		}
	}

	void TimerListener.handleTimerEvent(TimerEvent e)
	{
		log.Add(e.getID() == TimerEvent.TIMER_STARTED ? "started" : e.getID() == TimerEvent.TIMER_TICKED ? "ticked" : "stopped");
	}

	void AnimListener.handleAnimEvent(AnimEvent e)
	{
		AnimObject anim = e.getSource();
		log.Add("anim " + e.getID() + " at " + anim.getX() + "," + anim.getY() + " opacity " + anim.getOpacity());
	}

	void SocketListener.handleSocketEvent(SocketEvent e)
	{
		socketEvents.Add(e);
	}

	private ColorAnim box(string name, AnimObject parent, int x, int y, int w, int h)
	{
		ColorAnim anim = new ColorAnim(name, Color.white, AnimObject.Align.TopLeft);
		anim.setSize(w, h);
		anim.setPosition(x, y);
		anim.addInputListener(this);
		parent.addChild(anim);
		return anim;
	}

	private void click(int x, int y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
		Input.setMouseButtonDown(0);
		sequencer.Update();
		Input.endFrame();
		Input.setMouseButtonUp(0);
		sequencer.Update();
		Input.endFrame();
	}

	/** Saves and messages that are cut off do not parse (the loaders test for a null root); entities decode once, &amp; last. */
	[Fact]
	public void XMLParsesOnlyWholeTextAndDecodesEntitiesOnce()
	{
		Assert.Null(new XMLTree((string) null).getRoot());
		Assert.Null(new XMLTree("").getRoot());
		Assert.Null(new XMLTree("<save name=\"Tom\"><hero level=\"3\"/>").getRoot());
		Assert.Null(new XMLTree("<save name=\"Tom").getRoot());

		XMLNode root = new XMLTree("<msg text=\"&amp;lt;b&amp;gt; &amp;amp;\">&amp;quot;1 &lt; 2&amp;quot;</msg>").getRoot();
		Assert.Equal("&lt;b&gt; &amp;", root.getAttribute("text"));
		Assert.Equal("&quot;1 < 2&quot;", root.getData());
	}

	/** Known-bit sets pick, count and forget only among their entries: full gives 0, bits past the entries do not count. */
	[Fact]
	public void BitStoragePicksOnlyAmongItsEntries()
	{
		Known known = new Known();
		known.setValue(0x3FFL & ~BitDefines.BITSL[4] | BitDefines.BITSL[20]);
		Assert.Equal(9, known.getBitCount());
		for (int i = 0; i < 20; i++)
			Assert.Equal(BitDefines.BITSL[4], known.getRandomZeroBit());

		known.setBit(BitDefines.BITSL[4], true);
		Assert.Equal(0L, known.getRandomZeroBit());
		known.setBit(~(BitDefines.BITSL[7] | BitDefines.BITSL[20]), false);
		Assert.Equal(BitDefines.BITSL[7] | BitDefines.BITSL[20], known.getValue());
		for (int i = 0; i < 20; i++)
			Assert.Equal(BitDefines.BITSL[7], known.getRandomBit());
		known.setBit(BitDefines.BITSL[7], false);
		Assert.Equal(0L, known.getRandomBit());

		Assert.Equal(-1, BitDefines.getBit(0L));
		Assert.Equal(5, BitDefines.getBit(BitDefines.BITSL[5] | BitDefines.BITSL[9]));
		Assert.Equal(63, BitDefines.getBit(BitDefines.BITSL[63]));
	}

	/** A click goes to the nearest focusable or clickable anim under the mouse, in its own pixels; it focuses a focusable one, and a click on anything else takes the focus away unless the owner's FOCUS_LOST cancels. */
	[Fact]
	public void ClickGoesToTheNearestAnimAndMovesTheFocus()
	{
		LayerAnim root = new LayerAnim("Root", 0, 0, LayerType.Screen);
		ColorAnim panel = box("Panel", root, 100, 100, 400, 300);
		panel.setClickable(true);
		ColorAnim button = box("Button", panel, 50, 20, 100, 50);
		button.setFocusable(true);
		ColorAnim hidden = box("Hidden", panel, 200, 100, 100, 100);
		hidden.setFocusable(true);
		hidden.setVisible(false);
		sequencer.setRoot(root);

		click(160, 130);
		Assert.Equal(new[] { "Button pressed 10,10", "Button gained" }, log);
		Assert.Same(button, sequencer.getFocusOwner());

		log.Clear();
		keepFocus = true;
		click(350, 250);
		Assert.Equal(new[] { "Panel pressed 250,150", "Button lost" }, log);
		Assert.Same(button, sequencer.getFocusOwner());

		log.Clear();
		keepFocus = false;
		click(450, 350);
		Assert.Equal(new[] { "Panel pressed 350,250", "Button lost" }, log);
		Assert.Null(sequencer.getFocusOwner());
	}

	/** A key's release goes to the anim that got its press, even when the press moved the focus to another anim. */
	[Fact]
	public void KeyReleaseGoesToTheAnimThatGotThePress()
	{
		LayerAnim root = new LayerAnim("Root", 0, 0, LayerType.Screen);
		ColorAnim opener = box("Opener", root, 0, 0, 10, 10);
		ColorAnim dialog = box("Dialog", root, 20, 0, 10, 10);
		sequencer.setRoot(root);
		sequencer.requestFocus(opener);
		sequencer.Update();
		redirectTo = dialog;

		log.Clear();
		Input.setKeyDown(KeyCode.Return);
		sequencer.Update();
		Input.endFrame();
		redirectTo = null;
		Input.setKeyUp(KeyCode.Return);
		sequencer.Update();
		Input.endFrame();

		Assert.Equal(new[] { "Opener key", "Opener lost", "Dialog gained", "Opener released" }, log);
		Assert.Same(dialog, sequencer.getFocusOwner());
	}

	/** A timer ticks once an interval, catching up after a long frame, until its ticks are used; it stops then or when removed, once. */
	[Fact]
	public void TimerStopsAfterItsTicksOrWhenRemoved()
	{
		Timer counted = new Timer(this, 100, 2);
		sequencer.addTimer(counted);
		Time.time = 1f;
		sequencer.Update();
		Time.time = 2f;
		sequencer.Update();
		Assert.Equal(new[] { "started", "ticked", "ticked", "stopped" }, log);

		log.Clear();
		Timer forever = new Timer(this, 100, -1);
		sequencer.addTimer(forever);
		Time.time = 2.25f;
		sequencer.Update();
		sequencer.removeTimer(forever);
		sequencer.removeTimer(forever);
		Time.time = 3f;
		sequencer.Update();
		Assert.Equal(new[] { "started", "ticked", "ticked", "stopped" }, log);
	}

	/** When a mutator's last run ends, however late the frame, the anim holds the exact end values as ANIM_ENDED is heard, after one ANIM_LOOPED a loop. */
	[Fact]
	public void MutatorEndsAtItsExactEndValues()
	{
		LayerAnim root = new LayerAnim("Root", 0, 0, LayerType.Screen);
		ColorAnim text = box("Text", root, 200, 40, 50, 20);
		text.addAnimListener(this);
		sequencer.setRoot(root);
		Mutator mover = new Mutator(text);
		mover.addMutation(new Mutation(150, new Position(200, 40), new Position(-320, 77), Mutation.Movement.Elliptic));
		mover.addMutation(new Mutation(70, 1f, 0.3f));
		mover.addMutation(new Mutation(90, 0.3f, 0f));

		mover.start(2);
		for (int i = 0; i < 40; i++)
		{
			Time.time += 0.017f;
			sequencer.Update();
		}

		Assert.False(mover.isRunning());
		Assert.Equal(3, log.Count);
		Assert.StartsWith("anim " + AnimEvent.ANIM_STARTED + " ", log[0]);
		Assert.StartsWith("anim " + AnimEvent.ANIM_LOOPED + " ", log[1]);
		Assert.Equal("anim " + AnimEvent.ANIM_ENDED + " at -320,77 opacity 0", log[2]);
	}

	/** A server that cannot be reached gives ConnectFailed, then Disconnected, and nothing else. */
	[Fact]
	public void ConnectFailureGivesConnectFailedThenDisconnected()
	{
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint) closed.LocalEndpoint).Port;
		closed.Stop();

		ClientSocket socket = new ClientSocket(sequencer.getEventQueue(), this, 1024);
		socket.connect("127.0.0.1", port);
		DateTime end = DateTime.Now.AddSeconds(10);
		while (DateTime.Now < end && !socketEvents.Exists(e => e.getID() == SocketEventId.Disconnected))
		{
			sequencer.Update();
			System.Threading.Thread.Sleep(5);
		}

		Assert.Equal(new[] { SocketEventId.ConnectFailed, SocketEventId.Disconnected }, socketEvents.ConvertAll(e => e.getID()));
		Assert.False(socket.isConnected());
	}

	/** Files live under BASE_PATH: writing makes the folders, a missing file reads as null and deletes as done, a blocked path fails. */
	[Fact]
	public void FilesAreWrittenReadAndDeletedUnderBasePath()
	{
		string oldBase = FileManager.BASE_PATH;
		string dir = Directory.CreateTempSubdirectory("files").FullName + "/";
		FileManager.BASE_PATH = dir;
		try
		{
			Assert.True(FileManager.writeFile("users/new/profile0.herodata", "<hero/>"));
			Assert.Equal("<hero/>", File.ReadAllText(dir + "users/new/profile0.herodata"));
			Assert.Equal("<hero/>", FileManager.readFile("users/new/profile0.herodata"));

			Assert.True(FileManager.deleteFile("users/new/profile0.herodata"));
			Assert.False(FileManager.fileExists("users/new/profile0.herodata"));
			Assert.Null(FileManager.readFile("users/new/profile0.herodata"));
			Assert.True(FileManager.deleteFile("users/new/profile0.herodata"));

			File.WriteAllText(dir + "blocked", "");
			Assert.False(FileManager.writeFile("blocked/profile0.herodata", "<hero/>"));
		}
		finally
		{
			FileManager.BASE_PATH = oldBase;
		}
	}
}
