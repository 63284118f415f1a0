/*
 * Feeds each input line to the host, then prints the resulting state.
 */
using System;

Host host = new Host();
for (string line; (line = Console.ReadLine()) != null;)
{
    host.Run(line);
    host.Print();
}
