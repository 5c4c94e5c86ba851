/*
 * Tests the telemetry path, in which events logged through EventHubHandler and Log are kept in
 * LogStore's persistent store and read back from it. Start points the handler at a loopback port
 * where nothing listens, so an upload can only fail and the events must stay stored. Each test
 * first calls NewDataFolder, which gives it a fresh folder through SELDETO_DATA. StoredEvents
 * drains a queue read from the store and parses each entry into an Event; SessionTests uses it
 * too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using JsonEvents.CPREvents.DataModel;
using Xunit;
using Zalrevel.PCL.Common.Helpers;
using Zalrevel.PCL.Common.JsonEventHub;
using Zalrevel.PCL.Common.JsonEventHub.EventQueu;

namespace SELDETO.Tests.Telemetry
{
    [Collection("Android host")]
    public class EventHubHandlerTests
    {
        // An Event Hub endpoint on this machine where nothing listens; the emulator form makes the client use its port.
        static void Start(string sessionId, int maxLogCount)
        {
            // Port 0 lets the OS choose a free port, and stopping the listener at once leaves that
            // port with nothing listening.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The session id and the stored-event limit change from test to test; the restart test
            // relies on the limit.
            EventHubHandler.Init($"Endpoint=sb://127.0.0.1:{port}/;SharedAccessKeyName=test;SharedAccessKey=dGVzdA==;UseDevelopmentEmulator=true", "events", "app-serial", sessionId, maxLogCount);
        }

        static string NewDataFolder()
        {
            var dataFolder = Path.Combine(Path.GetTempPath(), "seldeto-tests-" + Guid.NewGuid());
            // The appcenter.log check reads its file from this folder.
            Environment.SetEnvironmentVariable("SELDETO_DATA", dataFolder);
            return dataFolder;
        }

        internal static List<Event> StoredEvents()
        {
            var queue = LogStore.Read();
            var events = new List<Event>();
            while (queue.Count > 0)
                events.Add(Event.FromJson(queue.Dequeue(null).Data));
            return events;
        }

        static void LogPage(string page, string interaction)
            => EventHubHandler.LogEvents(JsonEventDataFactory.GetUserInteractionData(page, page, interaction));

        [Fact]
        public void LoggedEventsAndErrorsAreStoredWithTheirFields()
        {
            NewDataFolder();
            Start("session-1", 10);

            LogPage("Help", EventInteractionType.PageOpen);
            // The arguments are the message, the exception, the error code and the handled flag,
            // matched in that order by the check below.
            Log.Error("Manikin lost", new InvalidOperationException("gone"), "TEST01", false);

            var events = StoredEvents();
            // Stored event types follow the order in which they were logged.
            Assert.Equal(new[] { "element_interaction", "error" }, events.Select(e => e.EventType));
            Assert.All(events, e =>
            {
                Assert.Equal("1.0.1", e.EventDataSchema);
                Assert.Equal("session-1", e.ApplicationSessionId);
                Assert.Equal("app-serial", e.ApplicationSerialNumber);
                Assert.False(string.IsNullOrEmpty(e.ApplicationName));
                Assert.True(e.EventTimeStampMs > 0);
            });
            Assert.Equal("Help", events[0].Data.UserInteractionData.PageContext);
            Assert.Equal("Page Open", events[0].Data.UserInteractionData.TransitionData.InteractionType);
            var error = events[1].Data.ErrorInfo;
            Assert.Equal(("TEST01", "Manikin lost", "gone", false), (error.ErrorCode, error.ErrorMessage, error.ExceptionMessage, error.IsErrorHandled));
        }

        [Fact]
        public async Task AFailedSendLeavesTheEventsQueued()
        {
            NewDataFolder();
            Start("session-1", 10);
            LogPage("Help", EventInteractionType.PageOpen);
            LogPage("Help", EventInteractionType.PageClose);

            // What the push timer runs every interval.
            var push = typeof(EventHubHandler).GetField("_pushEventData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Runs one upload pass directly and awaits it, instead of waiting for the timer; with
            // nothing listening on the port, the pass cannot deliver.
            await (Task)push.GetType().GetMethod("CheckConnectivityAndUploadLog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(push, null);

            // Both events remain stored, in their original order.
            Assert.Equal(new[] { "Page Open", "Page Close" }, StoredEvents().Select(e => e.Data.UserInteractionData.TransitionData.InteractionType));
        }

        [Fact]
        public void StoredEventsAreKeptAfterARestartUpToTheLimit()
        {
            NewDataFolder();
            Start("session-1", 3);
            LogPage("Main", EventInteractionType.Click);
            LogPage("Help", EventInteractionType.Click);

            // A second Start on the same folder stands for a restart; four events are logged
            // against a limit of 3, so the oldest one, Main, is dropped.
            Start("session-2", 3);
            LogPage("Settings", EventInteractionType.Click);
            LogPage("About", EventInteractionType.Click);

            Assert.Equal(new[] { ("Help", "session-1"), ("Settings", "session-2"), ("About", "session-2") },
                StoredEvents().Select(e => (e.Data.UserInteractionData.PageContext, e.ApplicationSessionId)));
        }

        [Fact]
        public void InfoKeepsAnEventWhosePropertiesRepeatACustomProperty()
        {
            var dataFolder = NewDataFolder();
            // This test never calls Start; the custom property is set with the same key the
            // event's own properties use.
            Log.SetCustomProperty("correlation_Id", "settings");

            Log.Info("SessionEnd", new Dictionary<string, string> { { "correlation_Id", "session" }, { "score", "80" } });

            // The log line shows the event's own value for the key and its other property, so the
            // event is written and not dropped.
            Assert.Contains(File.ReadAllLines(Path.Combine(dataFolder, "appcenter.log")), line => line.Contains("event SessionEnd correlation_Id=session score=80"));
        }
    }
}
