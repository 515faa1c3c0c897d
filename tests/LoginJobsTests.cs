using System.IO;
using Xunit;

public class LoginJobsTests
{
	[Fact]
	public void Probe()
	{
		PlayerSession session = new PlayerSession();
		session.Run("wait 6", "click csLoginController.ButtonActoinLoginGuest", "wait 2", "input csLoginController.mInputField Tom", "click csLoginController.ButtonActionInputNickname", "wait 4", "show");
		string first = session.Output;
		session.Run("wait 6", "show", "click csLoginController.ButtonActionStart", "wait 3", "show");
		File.WriteAllText("/tmp/probe_jl.txt", first + "\n=====\n" + session.Output);
	}
}
