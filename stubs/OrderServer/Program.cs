// A small working replacement of the shop's send_mail.php, which mails each order: this one keeps the order in
// an outbox folder instead, as order-N.png and order-N.txt, and prints a line for it.
// Started over https with a certificate for the shop's host, as the README shows; the last argument is the outbox.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

string outbox = Directory.CreateDirectory(args[^1]).FullName;
WebApplication app = WebApplication.Create(args);
app.MapPost("/hats_designer_A/send_mail.php", async (HttpRequest request) =>
{
	IFormCollection form = await request.ReadFormAsync();
	string png = form["pngStr"];
	string text = form["inputText"];
	byte[] bytes = new byte[png?.Length ?? 0];
	if (png == null || text == null || !Convert.TryFromBase64String(png, bytes, out int length))
	{
		return Results.BadRequest();
	}
	lock (outbox)
	{
		int n = Directory.GetFiles(outbox, "order-*.txt").Length + 1;
		File.WriteAllBytes(Path.Combine(outbox, $"order-{n}.png"), bytes[..length]);
		File.WriteAllText(Path.Combine(outbox, $"order-{n}.txt"), text);
		Console.WriteLine($"order {n}: {text}");
	}
	return Results.Ok();
});
app.Run();
