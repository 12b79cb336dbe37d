/*
 * Checks that SendEventsOnSignal, on an OnSignal message, runs the events it holds and then
 * signals its load-complete receivers. The constructor adds the application binder and a flow
 * loader and puts the flow at its start location, which the first test expects to be LegalSplash.
 * MakeSender wires one event that calls FollowLink on /flow with MainMenu, and a Listener as the
 * only load-complete receiver.
 */
using DeepThought;
using UnityEngine;
using Xunit;

public class SendEventsOnSignalTests : EngineTest
{
	public SendEventsOnSignalTests()
	{
		GameObject app = new GameObject("app");
		app.AddComponent<DeepThoughtApplicationBinder>();
		FlowLoader flow = app.AddComponent<FlowLoader>();
		flow.Initialise();
		flow.SetStartLocation();
	}

	static SendEventsOnSignal MakeSender(string eventRoot, Listener loaded)
	{
		return Spawn<SendEventsOnSignal>("toMenu", s =>
		{
			s.eventRoot = eventRoot;
			GUIEd_Event followLink = new GUIEd_Event();
			followLink.target = "/flow";
			followLink.method = "FollowLink";
			followLink.argument = "MainMenu";
			s.events = new GUIEd_Event[] { followLink };
			ReceiverItem item = new ReceiverItem();
			item.receiver = loaded.gameObject;
			s.onLoadComplete = new SignalSender();
			s.onLoadComplete.receivers = new ReceiverItem[] { item };
		});
	}

	[Fact]
	public void ASignalSendsTheDataDefinedEventThenLoadComplete()
	{
		Listener loaded = Spawn<Listener>("loaded");
		SendEventsOnSignal sender = MakeSender("/events", loaded);
		Assert.Equal("LegalSplash", Facades<FlowFacade>.Instance.CurrentLocation);

		sender.gameObject.SendMessage("OnSignal");

		Assert.Equal("MainMenu", Facades<FlowFacade>.Instance.CurrentLocation);
		Assert.Single(loaded.received);
		// The event is expected as a neuron under the event root, named after the sender object.
		Assert.NotNull(Facades<DeepThoughtRoot>.Instance.getNeuron("/events/toMenu"));
	}

	[Fact]
	public void AWrongEventRootOnlyWarns()
	{
		Listener loaded = Spawn<Listener>("loaded");
		SendEventsOnSignal sender = MakeSender("/nowhere", loaded);

		sender.gameObject.SendMessage("OnSignal");

		Assert.True(Logged(LogType.Warning, "Could not find event root at : /nowhere"));
		Assert.True(Logged(LogType.Warning, "Could not call event toMenu"));
		// With the root missing, the flow does not move and no load-complete signal is sent.
		Assert.Equal("LegalSplash", Facades<FlowFacade>.Instance.CurrentLocation);
		Assert.Empty(loaded.received);
	}
}
