// Stands in for the customer feedback site, which can't be had here. GET /feedback appends the
// values that the viewer's Feedback button sends to feedback.log and answers a short page.
using System;
using System.IO;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);

app.MapGet("/feedback", (string type, string launchPoint, string topicID, string language) =>
{
	File.AppendAllText("feedback.log", type + "\t" + launchPoint + "\t" + topicID + "\t" + language + Environment.NewLine);
	return Results.Content("<html><body><p>Thank you for your feedback on " + WebUtility.HtmlEncode(topicID) + " (" + WebUtility.HtmlEncode(type) + ").</p></body></html>", "text/html");
});

app.Run();
