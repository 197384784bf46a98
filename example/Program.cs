/*
 * Runs a Host on the DATA folder, as Android when asked, and feeds it each input line until the
 * input ends.
 */
using System;

if (args.Length == 0) {
	Console.Error.WriteLine("usage: dotnet run --project example -- DATA [android]");
	return 1;
}
Host host = new Host(args[0], args.Length > 1 && args[1] == "android", Console.Out);
string line;
while ((line = Console.ReadLine()) != null)
	host.Command(line);
return 0;
