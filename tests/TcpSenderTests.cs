/*
 * Tests TcpSender against loopback listeners bound to port 0, so the system picks a free port;
 * each test accepts the sender's connection, sends text, then stops or disposes the sender so the
 * reader reaches end of stream.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.alrino.morse;
using Xunit;

public class TcpSenderTests {
    // a loopback listener on a free port, and a sender pointed at it
    private static TcpSender senderTo(out TcpListener listener) {
        listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return new TcpSender { destAddress = "127.0.0.1", port = ((IPEndPoint)listener.LocalEndpoint).Port };
    }

    // reads to the end of the stream; a connection left open fails within 5 s
    private static string readAll(TcpClient client) {
        client.ReceiveTimeout = 5000;
        return new StreamReader(client.GetStream()).ReadToEnd();
    }

    [Fact]
    public void sendDeliversAsciiOverOneConnection() {
        var sender = senderTo(out var listener);
        sender.start();
        sender.start();
        using var client = listener.AcceptTcpClient();
        sender.send("SOS ");
        sender.send("Ü!");
        sender.stop();
        // Ü arrives as '?', the ASCII replacement character.
        Assert.Equal("SOS ?!", readAll(client));
        Assert.False(listener.Pending());
        listener.Stop();
    }

    [Fact]
    public void stopClosesAndStartReconnects() {
        var sender = senderTo(out var first);
        sender.stop();
        sender.start();
        using var a = first.AcceptTcpClient();
        sender.stop();
        sender.stop();
        Assert.Equal("", readAll(a));
        // The second sender serves only to get a fresh listener's port.
        sender.port = senderTo(out var second).port;
        sender.start();
        // The connection is already queued after start, before anything is sent.
        Assert.True(second.Pending());
        using var b = second.AcceptTcpClient();
        sender.send("HI");
        sender.Dispose();
        sender.Dispose();
        Assert.Equal("HI", readAll(b));
        first.Stop();
        second.Stop();
    }

    [Fact]
    public void sendBeforeStartAndStartWithoutListenerThrow() {
        // Without start there is no connection to write to.
        Assert.Throws<NullReferenceException>(() => new TcpSender().send("x"));
        var sender = senderTo(out var listener);
        listener.Stop();
        Assert.Throws<SocketException>(sender.start);
    }
}
