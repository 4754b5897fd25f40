/*
 * Connect starts a task that connects and then loops in Receive, which rebuilds each text message
 * and queues it as an AbsResponse, alongside the synthetic open, error and close entries. The
 * constructor hooks Dispatch to Timer2.OnUpdate; Dispatch drains the concurrent queue and calls
 * the On and OnOne handlers for each response's key. Close cancels the current connection's token,
 * so a close asked for locally queues nothing. Send encodes an AbsRequest and blocks until the
 * frame is written.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Script.Net.request;
using Assets.Script.Net.response;
using UnityEngine;

namespace Assets.Script.Net
{
    /// <summary>
    /// A WebSocket to a game server. Messages arrive on other threads and are queued; the frame
    /// loop (Timer2.OnUpdate) hands each to the handlers of its key. The socket's own events come
    /// under the keys "open", "close" (the server or the network dropped it) and "error" (it could
    /// not connect).
    /// </summary>
    public class SocketClients
    {
        /// <summary>
        /// The login server's socket.
        /// </summary>
        public static SocketClients loginIns = new SocketClients();
        /// <summary>
        /// The room server's socket.
        /// </summary>
        public static SocketClients Ins = new SocketClients();

        /// <summary>
        /// The URL is read when Connect is called; a later change affects only the next Connect.
        /// </summary>
        public string url;
        private ClientWebSocket socket;
        /// <summary>
        /// This is the token of the current connection. Each connection's task captures its own
        /// source, so cancelling an old one does not touch a newer connection.
        /// </summary>
        private CancellationTokenSource closing;
        private ConcurrentQueue<AbsResponse> received = new ConcurrentQueue<AbsResponse>();
        /// <summary>
        /// Maps each key to (handler, once) pairs. It is a plain Dictionary, used by On, Off and
        /// Dispatch, unlike the concurrent received queue.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<Action<AbsResponse>, bool>>> handlers = new Dictionary<string, List<KeyValuePair<Action<AbsResponse>, bool>>>();

        public SocketClients()
        {
            Timer2.OnUpdate += Dispatch;
        }

        public bool IsConnected
        {
            get { return socket != null && socket.State == WebSocketState.Open; }
        }

        /// <summary>
        /// Opens a fresh connection to url, closing one still open.
        /// </summary>
        public void Connect()
        {
            // The old connection is cancelled before its socket and token are replaced, so its
            // task sees its own cancellation and queues no close event.
            Close();
            ClientWebSocket ws = new ClientWebSocket();
            CancellationTokenSource cts = new CancellationTokenSource();
            socket = ws;
            closing = cts;
            // The address is copied so the task connects to the URL as it was at this call.
            string address = url;
            Task.Run(async () =>
            {
                try
                {
                    await ws.ConnectAsync(new Uri(address), cts.Token);
                }
                catch (Exception e)
                {
                    Debug.LogError("connect " + address + " failed: " + e.Message);
                    // If Close runs while the connect is still pending, the failure is only logged
                    // and no "error" is queued.
                    if (!cts.IsCancellationRequested)
                    {
                        received.Enqueue(new AbsResponse { key = "error" });
                    }
                    return;
                }
                received.Enqueue(new AbsResponse { key = "open" });
                await Receive(ws, cts);
            });
        }

        private async Task Receive(ClientWebSocket ws, CancellationTokenSource cts)
        {
            // A message longer than 8192 bytes arrives over several reads and is collected in the
            // stream until EndOfMessage. For example, 20000 bytes arrive as 8192, 8192 and 3616.
            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), cts.Token);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        string text = Encoding.UTF8.GetString(message.ToArray());
                        // The stream is emptied so the next message starts clean.
                        message.SetLength(0);
                        received.Enqueue(new AbsResponse(text));
                    }
                }
            }
            catch (Exception e)
            {
                if (!cts.IsCancellationRequested)
                {
                    Debug.LogError("socket " + url + ": " + e.Message);
                }
            }
            // A close frame from the server and a receive error both end up here, and both queue
            // "close" unless the connection was closed locally.
            if (!cts.IsCancellationRequested)
            {
                received.Enqueue(new AbsResponse { key = "close" });
            }
        }

        /// <summary>
        /// Closes the connection; a close asked for here raises no "close" event.
        /// </summary>
        public void Close()
        {
            if (socket == null)
            {
                return;
            }
            // Cancelling before Abort means the aborted receive finds the token cancelled and
            // stays quiet. Clearing socket makes IsConnected false right away.
            closing.Cancel();
            socket.Abort();
            socket = null;
        }

        public void Send(AbsRequest request)
        {
            if (!IsConnected)
            {
                Debug.LogError("send on a closed socket: " + request);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(request.ToString());
            try
            {
                // The lock stops two callers from sending at the same time on one socket. Wait
                // blocks the caller until the send completes or fails.
                lock (socket)
                {
                    socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("send failed: " + e.Message);
            }
        }

        public void On(string key, Action<AbsResponse> handler)
        {
            Add(key, handler, false);
        }

        /// <summary>
        /// The handler runs for the next message of that key only.
        /// </summary>
        public void OnOne(string key, Action<AbsResponse> handler)
        {
            Add(key, handler, true);
        }

        private void Add(string key, Action<AbsResponse> handler, bool once)
        {
            if (!handlers.ContainsKey(key))
            {
                handlers[key] = new List<KeyValuePair<Action<AbsResponse>, bool>>();
            }
            handlers[key].Add(new KeyValuePair<Action<AbsResponse>, bool>(handler, once));
        }

        public void Off(string key, Action<AbsResponse> handler)
        {
            if (handlers.ContainsKey(key))
            {
                // This removes every registration of that delegate under the key, whether it was
                // added by On or by OnOne.
                handlers[key].RemoveAll(h => h.Key == handler);
            }
        }

        public void OffAll(string key)
        {
            handlers.Remove(key);
        }

        public void Clear()
        {
            handlers.Clear();
        }

        /// <summary>
        /// A response whose key has no handlers is dropped. Handlers run over a copy of the list,
        /// so they can add or remove handlers while being called.
        /// </summary>
        private void Dispatch()
        {
            AbsResponse response;
            while (received.TryDequeue(out response))
            {
                List<KeyValuePair<Action<AbsResponse>, bool>> list;
                if (!handlers.TryGetValue(response.key, out list))
                {
                    continue;
                }
                foreach (KeyValuePair<Action<AbsResponse>, bool> handler in list.ToArray())
                {
                    if (handler.Value)
                    {
                        // A once handler is removed before it is called, so it is gone even if it
                        // throws. An OnOne registered for the same key inside that handler waits
                        // for the next message.
                        list.Remove(handler);
                    }
                    try
                    {
                        handler.Key(response);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
