using Lanretor.Util;
using Xunit;

namespace Tests
{
	/// The settings and the language, as the settings modal and LanguageController join them.
	public class SettingsTests
	{
		[Fact]
		public void ASavedLanguageGivesItsTextsAtTheNextStart()
		{
			var first = new Game();
			first.Do("wait 5");
			Assert.Equal("Settings", Grid.languageController.GetText("menu_settings"));
			SingletonBehaviour<AccountManager>.Instance.SaveData.LanguageSetting = (int)SupportedLanguages.Spanish;
			first.Do("quit");

			new Game(first.DataDir, first.CloudDir).Do("wait 1");

			Assert.Equal("Ajustes", Grid.languageController.GetText("menu_settings"));
		}
	}
}
