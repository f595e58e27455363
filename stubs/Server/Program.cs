// Stand-in for the game's web servers (version file, time, coupon service). The game runs with
// http_proxy=http://127.0.0.1:5080, so its requests arrive here in absolute form; routing is by path only.
// Settings (env or --name=value): SERVER_VERSION (default 1.13.29), COUPON_DATA (folder for uses.txt,
// default the app's folder), urls (default http://127.0.0.1:5080).
using System.Globalization;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
var app = builder.Build();

string version = app.Configuration["SERVER_VERSION"] ?? "1.13.29";
string couponsFile = Path.Combine(AppContext.BaseDirectory, "coupons.txt");
string usesFile = Path.Combine(app.Configuration["COUPON_DATA"] ?? AppContext.BaseDirectory, "uses.txt");
const string ApiKey = "YOUR_COUPON_KEY"; // HungryAppCoupon.HUNGRYAPP_COUPON_KEY, a plain placeholder
var gate = new object();

// The time sync reads only the Date header (RFC1123, cut after "GMT").
app.Use((ctx, next) => { ctx.Response.Headers.Date = DateTime.UtcNow.ToString("r"); return next(); });

app.Map("/", () => "ok");
app.MapGet("/Event/spin_aos_ver.txt", () => version);

app.MapPost("/api/UseCoupon.php", async (HttpContext ctx) =>
{
    var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
    string key = form["key"], code = form["coupon"], id = form["id"];
    lock (gate) return Results.Json(UseCoupon(key, code, id));
});

app.Run();

object UseCoupon(string key, string code, string id)
{
    if (string.IsNullOrEmpty(key)) return Fail(CouponErrorCode.EMPTY_KEY, "empty key");
    if (string.IsNullOrEmpty(code)) return Fail(CouponErrorCode.EMPTY_COUPON, "empty coupon");
    if (string.IsNullOrEmpty(id)) return Fail(CouponErrorCode.EMPTY_ID, "empty id");
    if (key != ApiKey) return Fail(CouponErrorCode.NO_API_KEY, "no api key");

    var c = ReadCoupons().FirstOrDefault(x => string.Equals(x.Code, code.Trim(), StringComparison.OrdinalIgnoreCase));
    if (c == null) return Fail(CouponErrorCode.NO_COUPON, "no coupon");
    if (DateTime.Now < c.Start || DateTime.Now >= c.End.AddDays(1)) return Fail(CouponErrorCode.NOT_PERIOD_OF_USE, "not period of use");
    if (!c.Enabled) return Fail(CouponErrorCode.DISABLED_COUPON, "disabled coupon");

    var uses = File.Exists(usesFile) ? File.ReadAllLines(usesFile).Select(l => l.Split('\t')).Where(u => u.Length >= 3 && u[0] == id).ToList() : [];
    if (uses.Any(u => u[1] == c.Code)) return Fail(CouponErrorCode.ALREADY_USED_COUPON, "already used coupon");
    if (c.Group != "" && uses.Any(u => u[2] == c.Group)) return Fail(CouponErrorCode.ALREADY_USED_SAME_COUPON, "already used same coupon");

    Directory.CreateDirectory(Path.GetDirectoryName(usesFile));
    File.AppendAllText(usesFile, $"{id}\t{c.Code}\t{c.Group}\t{DateTime.Now:s}\n");
    return new { result = 1, benefit = c.ItemsText, items = c.Items.Select(i => new { item_code = i.Code, item_count = i.Count }) };
}

static object Fail(CouponErrorCode error, string msg) => new { result = 0, error_code = (int)error, error_msg = msg };

List<Coupon> ReadCoupons() => File.ReadAllLines(couponsFile)
    .Where(l => l.Trim() != "" && !l.StartsWith('#'))
    .Select(l => l.Split('\t'))
    .Select(f => new Coupon(f[0].Trim(), f[1].Trim(),
        f[1].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(':')).Select(p => (p[0].Trim(), int.Parse(p[1]))).ToList(),
        DateTime.Parse(f[2], CultureInfo.InvariantCulture), DateTime.Parse(f[3], CultureInfo.InvariantCulture),
        f[4].Trim() == "1", f.Length > 5 ? f[5].Trim() : ""))
    .ToList();

record Coupon(string Code, string ItemsText, List<(string Code, int Count)> Items, DateTime Start, DateTime End, bool Enabled, string Group);
