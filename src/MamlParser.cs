using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using XmlViewerHPSFv2.Controls;

namespace XmlViewerHPSFv2
{
	/// <summary>
	/// Renders a MAML topic into MamlWindow's structured view. Elements are matched by local name.
	/// </summary>
	public class MamlParser
	{
		//topics left by following a link, the most recent last
		public static List<MamlParser> contentList = new List<MamlParser>();

		//the topic that this parser renders
		public XmlDocument xmlDoc;
		public string _topicID;

		/// <summary>
		/// Loads the topic's MAML file and renders it, or empties the view where there is no file.
		/// </summary>
		public static void showTopic(MamlWindow window, string topicID)
		{
			MamlParser mp = new MamlParser();
			mp._topicID = topicID;
			mp.xmlDoc = new csSettings().loadMAMLFile((string)Application.Current.Properties["currentPath"], topicID);

			Application.Current.Properties["topicID"] = topicID;
			Application.Current.Properties["xmlDoc"] = mp.xmlDoc;

			if (csSettings.FileFound == true)
			{
				mp.parseMAML(-1, window, mp.xmlDoc.DocumentElement);
			}
			else
			{
				window.MAMLContent.Children.Clear();
			}
		}

		/// <summary>
		/// Renders the child elements of node into MAMLContent (section -1) or into the
		/// MAMLAccordion at index section of MAMLContent.Children.
		/// </summary>
		public void parseMAML(int section, MamlWindow window, XmlNode node)
		{
			if (node == xmlDoc.DocumentElement)
			{
				//a new topic: its file was found and its sections start closed
				window.MAMLContent.Children.Clear();
				window.lnkExpand.Visibility = Visibility.Visible;
				window.lnkCollapse.Visibility = Visibility.Collapsed;
				csSettings.FileFound = true;
			}

			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
				{
					continue;
				}

				switch (child.LocalName)
				{
					case "title":
						if (section == -1)
						{
							window.ucAppName.Content = getText(child);
						}
						else
						{
							((MAMLAccordion)window.MAMLContent.Children[section]).MAMLExpander.Header = getText(child);
						}
						break;

					case "section":
						MAMLAccordion accordion = new MAMLAccordion();
						window.MAMLContent.Children.Add(accordion);
						parseMAML(window.MAMLContent.Children.Count - 1, window, child);
						break;

					case "para":
						MAMLPara para = new MAMLPara();
						para.Text = getText(child);
						foreach (XmlNode link in child.SelectNodes(".//*[local-name()='link']"))
						{
							para.mainPanel.Children.Add(createLink(window, link));
						}
						getPanel(section, window).Children.Add(para);
						break;

					case "table":
						getPanel(section, window).Children.Add(createTable(child));
						break;

					case "link":
						getPanel(section, window).Children.Add(createLink(window, child));
						break;

					default:
						parseMAML(section, window, child);
						break;
				}
			}
		}

		//MAMLContent, or the answer panel of the section
		private Panel getPanel(int section, MamlWindow window)
		{
			if (section == -1)
			{
				return window.MAMLContent;
			}
			return ((MAMLAccordion)window.MAMLContent.Children[section]).MAMLAnswer;
		}

		//the element's text with each run of white space made one space
		private string getText(XmlNode node)
		{
			return Regex.Replace(node.InnerText, @"\s+", " ").Trim();
		}

		/// <summary>
		/// Each row, header rows too, is a grid row; each entry a cell holding a MAMLPara.
		/// </summary>
		private MAMLTable createTable(XmlNode node)
		{
			MAMLTable table = new MAMLTable();
			foreach (XmlNode row in node.SelectNodes(".//*[local-name()='row']"))
			{
				table.MAMLGrid.RowDefinitions.Add(new RowDefinition());
				int column = 0;
				foreach (XmlNode entry in row.SelectNodes("*[local-name()='entry']"))
				{
					if (table.MAMLGrid.ColumnDefinitions.Count == column)
					{
						table.MAMLGrid.ColumnDefinitions.Add(new ColumnDefinition());
					}

					MAMLPara cell = new MAMLPara();
					cell.Text = getText(entry);
					Grid.SetRow(cell, table.MAMLGrid.RowDefinitions.Count - 1);
					Grid.SetColumn(cell, column);
					table.MAMLGrid.Children.Add(cell);
					column++;
				}
			}
			return table;
		}

		/// <summary>
		/// A click leaves this topic on contentList and shows the link's target.
		/// </summary>
		private TextBlock createLink(MamlWindow window, XmlNode node)
		{
			string target = ((XmlElement)node).GetAttribute("href", "http://www.w3.org/1999/xlink");
			Hyperlink hyperlink = new Hyperlink(new Run(getText(node)));
			hyperlink.Click += delegate
			{
				contentList.Add(this);
				showTopic(window, target);
				window.btnBack.Visibility = Visibility.Visible;
			};
			return new TextBlock(hyperlink);
		}
	}
}
