/*
 * Tests csSettings with translation files, sample topics and a Settings.xml found beside the test
 * assembly. Each case switches CurrentUICulture, since the translations, the language folder and
 * the feedback address all follow it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Xunit;

namespace XmlViewerHPSFv2.Tests
{
	public class csSettingsTests
	{
		private static string samplePath = Path.Combine(AppContext.BaseDirectory, "sample");

		private static csSettings withCulture(string culture)
		{
			// The culture is set before setTranslationFiles, which reads the UI language when
			// called. A new csSettings keeps texts loaded under an earlier culture out of this
			// one.
			CultureInfo.CurrentUICulture = new CultureInfo(culture);
			csSettings settings = new csSettings();
			settings.setTranslationFiles();
			return settings;
		}

		[Fact]
		public void translationsFollowTheUILanguageOverEnglish()
		{
			csSettings settings = withCulture("en-US");
			Assert.Equal("Feedback", settings.getResourceTranslation("COMMON_Feedback_short"));
			Assert.Equal("Hide all", settings.getResourceTranslation("Viewer_Hide_all"));
			Assert.Equal("en", settings.getAslLanguage());
			Assert.False(settings.isBidirectionalLanguage());

			//the tests' own de.xml lacks COMMON_Feedback_short, which stays English
			settings = withCulture("de-DE");
			Assert.Equal("Zurück", settings.getResourceTranslation("COMMON_Back"));
			Assert.Equal("Alle anzeigen", settings.getResourceTranslation("Viewer_Show_all"));
			Assert.Equal("Feedback", settings.getResourceTranslation("COMMON_Feedback_short"));
			Assert.Equal("Unknown_id", settings.getResourceTranslation("Unknown_id"));
			Assert.Equal("de", settings.getAslLanguage());

			// ar-SA gives the two-letter name ar and right-to-left text.
			settings = withCulture("ar-SA");
			Assert.Equal("ar", settings.getAslLanguage());
			Assert.True(settings.isBidirectionalLanguage());
		}

		[Fact]
		public void loadMAMLFileLooksInTheLanguageFolder()
		{
			csSettings settings = withCulture("en-US");

			// samplePath holds no en folder, so loadMAMLFile appends one and reads
			// sample/en/welcome.xml.
			XmlDocument doc = settings.loadMAMLFile(samplePath, "welcome");
			Assert.True(csSettings.FileFound);
			Assert.Equal("welcome", doc.DocumentElement.GetAttribute("id"));

			//a path that already holds the language folder gets no second one
			doc = settings.loadMAMLFile(Path.Combine(samplePath, "en") + Path.DirectorySeparatorChar, "details");
			// The trailing separator added on the call above is needed, since the Contains check
			// looks for a separator on both sides of en.
			Assert.True(csSettings.FileFound);
			Assert.Equal("details", doc.DocumentElement.GetAttribute("id"));

			// FileFound is static, so this call resets it to false.
			Assert.Null(settings.loadMAMLFile(samplePath, "missing"));
			Assert.False(csSettings.FileFound);
		}

		[Fact]
		public void feedbackAddressCarriesTheEscapedValues()
		{
			csSettings settings = withCulture("en-US");
			string url = settings.getCustomerFeedbackUrl(csSettings.CustomerFeedbackType.Application, csSettings.CustomerFeedbackLaunchPoint.Viewer, "my topic&x_404");
			// The space becomes %20 and the ampersand %26, so topicID stays one query value.
			Assert.Equal("http://localhost:8080/feedback?type=Application&launchPoint=Viewer&topicID=my%20topic%26x_404&language=en", url);
		}
	}
}
