// Stand-in for the phone's head project: starts the app on the stand-in phone. The database file
// is the first argument, by default in the user's local application data folder.
using System;
using System.IO;
using System.Threading;
using dicoCouture;

var dbPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.DbName);
Console.WriteLine("[phone] starts the app with the database " + dbPath);
var phone = Phone.Phone.Start(dbPath);
// Once the app is idle, each line typed with no dialog open is ignored, and the end of the input
// ends the run.
phone.RunUntil(() => phone.Closed || phone.Idle && phone.Input.ReadLine() == null, Timeout.InfiniteTimeSpan);
