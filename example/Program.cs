// The host's part: loads the first scene, runs frames and turns typed lines into the input the player would give.
using System;
using System.Globalization;
using UnityEngine;

Host.Boot("Preloader");
// The first second, showing the loading bar's width each time it changes.
UISprite fill = Host.Get("UI Root/Loading/Fill").GetComponent<UISprite>();
// width holds the last printed value and starts at -1, so the first frame's width prints and after
// that only changes do; Host.Frame runs after each check, so 50 frames pass.
for (int i = 0, width = -1; i < 50; i++, Host.Frame())
	if (fill.width != width) Console.WriteLine("UI Root/Loading/Fill: " + (width = fill.width));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	// The line splits into at most two parts, so "press UI Root/Button down" gives "press" and a
	// path that may itself contain spaces.
	string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
	if (w.Length == 0) continue;
	string arg = w.Length > 1 ? w[1].Trim() : "";
	try
	{
		switch (w[0])
		{
			case "click": Host.Click(arg); break;
			// The path is everything before the last space and the final word picks down or up; an
			// argument without a space makes Substring throw, and the catch prints the message.
			case "press": Host.Press(arg.Substring(0, arg.LastIndexOf(' ')), arg.EndsWith("down")); break;
			case "tap": Host.Tap(arg); break;
			case "swipe": Host.Swipe(Enum.Parse<FingerGestures.SwipeDirection>(arg, true)); break;
			// The key is held for exactly one frame between its down and up.
			case "key": Host.KeyDown(Key(arg)); Host.Frame(); Host.KeyUp(Key(arg)); break;
			case "keydown": Host.KeyDown(Key(arg)); break;
			case "keyup": Host.KeyUp(Key(arg)); break;
			// Invariant culture makes "." the decimal point whatever the machine's locale, e.g.
			// "axis Horizontal -0.5".
			case "axis": Host.SetAxis(arg.Split(' ')[0], float.Parse(arg.Split(' ')[1], CultureInfo.InvariantCulture)); break;
			case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "rate": EtceteraAndroidManager.AnswerReview(Enum.Parse<EtceteraAndroidManager.ReviewAnswer>(arg, true)); break;
			case "look": Console.Write(Host.Look()); break;
			case "tree": Console.Write(Host.Tree()); break;
			default: Console.WriteLine("? click <path> | press <path> down|up | tap <path> | swipe left|right | key|keydown|keyup <KeyCode> | axis <name> <value> | wait <seconds> | rate dontaskagain|remindmelater|openmarket | look | tree | quit"); break;
		}
	}
	catch (Exception e) when (!(e is OutOfMemoryException)) { Console.WriteLine(e.Message); }
	// Every line, including unknown or failed ones, is followed by 0.1 seconds of game time before
	// the next is read.
	Host.Run(0.1f);
}
Host.Quit();

static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }
