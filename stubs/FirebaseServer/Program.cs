// Stand-in for the Firebase Realtime Database: listens on 127.0.0.1 and the port given as
// argument until the program is stopped.
using System;
using System.Threading;

var server = new FirebaseServer.FirebaseServer(int.Parse(args[0]));
Console.WriteLine("[firebase] listening on " + server.Url);
Thread.Sleep(Timeout.Infinite);
