// The start: installs the app on the stand-in device and runs its console on standard input.
var device = new StandIn.Device(typeof(Private_Secretary.Resource).Assembly);
return device.RunConsole(System.Console.In, System.Console.Out);
