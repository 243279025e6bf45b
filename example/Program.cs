using com.alrino.morse;

// usage: HOST PORT MESSAGE...; sends each message as a line
using var sender = new TcpSender { destAddress = args[0], port = int.Parse(args[1]) };
sender.start();
foreach (var msg in args[2..]) {
    sender.send(msg + "\n");
}
