/*
 * Drives a Sequencer by hand to check how it delivers input and timer events. The test class is
 * itself the listener and records each event in a list that the facts then search. The constructor
 * resets Unity's clock to zero and calls Awake before any Update, so each fact starts at time 0
 * with a new Sequencer. Each simulated frame is one explicit Update call.
 */
using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SequencerTests : InputListener, TimerListener
{
	private List<InputEvent> inputEvents = new List<InputEvent>();
	private List<TimerEvent> timerEvents = new List<TimerEvent>();
	private Sequencer sequencer;

	public SequencerTests()
	{
		Time.time = 0f;
		sequencer = new GameObject("Scene").AddComponent<Sequencer>();
		sequencer.Awake();
	}

	void InputListener.handleInputEvent(InputEvent e)
	{
		inputEvents.Add(e);
	}

	void TimerListener.handleTimerEvent(TimerEvent e)
	{
		timerEvents.Add(e);
	}

	[Fact]
	public void DeliversKeyPressToFocusedWidget()
	{
		LayerAnim root = new LayerAnim("Root", 0, 0, LayerType.Screen);
		LayerAnim widget = new LayerAnim("Widget", 0, 0, LayerType.Point);
		root.addChild(widget);
		widget.addInputListener(this);
		sequencer.setRoot(root);
		sequencer.requestFocus(widget);

		Input.setKeyDown(KeyCode.Return);
		sequencer.Update();
		Input.endFrame();

		Assert.Same(widget, sequencer.getFocusOwner());
		InputEvent press = inputEvents.Find(e => e.getID() == InputEvent.KEY_PRESSED);
		Assert.Equal(KeyCode.Return, press.getKey().keyCode);
		Assert.Same(widget, press.getSource());
		// Input is static, so the key is released and the frame ended to keep this press from
		// reaching the next test.
		Input.setKeyUp(KeyCode.Return);
		Input.endFrame();
	}

	[Fact]
	public void TimerTicksAfterItsInterval()
	{
		Timer timer = new Timer(this, 1000);
		sequencer.addTimer(timer);

		// At 0.5 s only half of the 1000 ms interval has passed, so no tick is expected; by 1.5 s
		// the interval has elapsed.
		Time.time = 0.5f;
		sequencer.Update();
		Assert.DoesNotContain(timerEvents, e => e.getID() == TimerEvent.TIMER_TICKED);

		Time.time = 1.5f;
		sequencer.Update();
		TimerEvent tick = timerEvents.Find(e => e.getID() == TimerEvent.TIMER_TICKED);
		Assert.Same(timer, tick.getSource());
	}
}
