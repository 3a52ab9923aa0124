// Stand-in for StrangeIoC's command namespace: one game file imports it and uses nothing from it.
namespace StrangeIoC.scripts.command.impl
{
	internal class Namespace { }
}
