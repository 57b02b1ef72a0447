// A stand-in for the LMS server, for this machine only: the real platform can't be had here. It
// serves the endpoints that LMSAdapter calls, answering from state held in memory that is loaded
// from seed.json at start, and asks for HTTP Basic with the LMS key as the user name.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace LmsStandIn
{
    public class User { public string id, login, password, name, surname, email, active, user_type_id, user_type_name, balance, NMLSProvider, nmls_id, ExamID, token; }
    public class Category { public string id, name; }
    public class ContentItem { public string id, name, type, options, public_id, active, timestamp; }
    public class Lesson { public string id, name, type, public_id, active, created, description; public List<ContentItem> contents = new List<ContentItem>(); }
    public class Course { public string id, name, description, categories_ID, course_code, course_type, public_id, show_catalog, created; public decimal? price; public int active; public List<Lesson> lessons = new List<Lesson>(); }
    public class Curriculum { public string id, name, description, categories_ID, active, show_catalog, public_id, created; public decimal? price; public List<string> users = new List<string>(); }
    public class Attempt { public string test_name, score, status, time_start, time_end, time_spent, correction_pending; }
    public class Enrolment { public string course, user, status, score, from_timestamp, to_timestamp, issued_certificate, sessions_ID; public List<Attempt> attempts = new List<Attempt>(); }
    public class State { public List<Category> categories; public List<Course> courses; public List<Curriculum> curriculums; public List<User> users; public List<Enrolment> enrolments; }

    /// <summary>A refused request: its HTTP status and the error block of the reply.</summary>
    class Refused : Exception
    {
        public int Code;
        public string Reason;
        public Refused(int code, string message, string reason) : base(message) { Code = code; Reason = reason; }
    }

    public class LmsServer
    {
        const string VERSION = "1.0";
        readonly HttpListener listener = new HttpListener();
        readonly string key, basePath;
        readonly State state;
        readonly List<(string verb, string pattern, Func<string[], string, object> answer)> routes;

        public LmsServer(string address, string key)
        {
            listener.Prefixes.Add(address);
            basePath = new Uri(address).AbsolutePath;
            this.key = key;
            state = JsonConvert.DeserializeObject<State>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            routes = new List<(string, string, Func<string[], string, object>)>
            {
                ("GET", "", (a, b) => Ok("LMS stand-in ready")),
                ("POST", "User", (a, b) => CreateUser(JsonConvert.DeserializeObject<User>(b))),
                ("GET", "Users", (a, b) => Ok(state.users.Select(UserDetails))),
                ("GET", "User/*", (a, b) => Ok(UserInfo(FindUser(a[0])))),
                ("PUT", "User/*", (a, b) => UpdateUser(FindUser(a[0]), Form(b))),
                ("PUT", "User/*/Activate", (a, b) => SetActive(FindUser(a[0]), "1")),
                ("PUT", "User/*/Deactivate", (a, b) => SetActive(FindUser(a[0]), "0")),
                ("GET", "Users/*", (a, b) => UsersByEmail(a[0])),
                ("POST", "Account/Status", (a, b) => AccountStatus(Form(b))),
                ("GET", "Autologin/*", (a, b) => AutoLogin(FindLogin(a[0]))),
                ("GET", "Logout/*", (a, b) => Logout(FindLogin(a[0]))),
                ("GET", "User/*/Catalog", (a, b) => Ok(Catalog(FindUser(a[0])))),
                ("GET", "Categories", (a, b) => Ok(state.categories.Select(CategoryOf))),
                ("GET", "Category/*", (a, b) => Ok(CategoryOf(Find(state.categories, c => c.id == a[0], "category " + a[0])))),
                ("GET", "Courses", (a, b) => Ok(state.courses.Select(CourseDetails))),
                ("GET", "Course/*", (a, b) => Ok(CourseOf(FindCourse(a[0])))),
                ("PUT", "Course/*/AddUser", (a, b) => Enrol(FindCourse(a[0]), FindUser(Form(b)["UserId"]))),
                ("PUT", "Course/*/RemoveUser", (a, b) => Unenrol(FindCourse(a[0]), FindUser(Form(b)["UserId"]))),
                ("GET", "CourseUserStatus/*", (a, b) => Ok(StatusOf(FindEnrolment(a[0])))),
                ("POST", "CourseUserStatus/*", (a, b) => UpdateStatus(FindEnrolment(a[0]), Form(b))),
                ("GET", "Content/*", (a, b) => Ok(ContentOf(a[0]))),
                ("POST", "Plugin/ContentInfo", (a, b) => ContentInfo(Form(b))),
                ("GET", "CourseUserTestAttempts/*", (a, b) => Ok(FindEnrolment(a[0]).attempts)),
                ("GET", "curriculums", (a, b) => Ok(state.curriculums.Select(CurriculumOf))),
                ("PUT", "Curriculum/*/AddUser", (a, b) => Assign(FindCurriculum(a[0]), FindUser(Form(b)["UserId"]))),
                ("PUT", "Curriculum/*/RemoveUser", (a, b) => Unassign(FindCurriculum(a[0]), FindUser(Form(b)["UserId"]))),
            };
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: LmsServer <address, such as http://localhost:5080/> <LMS key>");
                return;
            }
            new LmsServer(args[0], args[1]).Start();
            Console.WriteLine("LMS stand-in serving " + args[0] + "; stop it with Ctrl+C.");
            Thread.Sleep(Timeout.Infinite);
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // the listener was stopped
                int status = 200;
                string reply;
                try
                {
                    reply = JsonConvert.SerializeObject(Answer(context));
                }
                catch (Exception ex)
                {
                    Refused r = ex as Refused ?? new Refused(400, "Bad request", ex.Message);
                    status = r.Code;
                    reply = JsonConvert.SerializeObject(new { success = false, version = VERSION, error = new { code = r.Code, message = r.Message, reason = r.Reason } });
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        object Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            // HTTP Basic with the key as the user name. The challenge is sent here, after the body is
            // read: the listener's own Basic scheme leaves the body unread, which stalls a kept-alive
            // connection when HttpWebRequest sends the request again with its credentials.
            string auth = request.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic ") || Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':')[0] != key)
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"LMS\"");
                throw new Refused(401, "Unauthorized", "The LMS key is not known");
            }
            string path = request.Url.AbsolutePath.Substring(basePath.Length).TrimEnd('/');
            if (path.StartsWith("API/v1.0/")) path = path.Substring("API/v1.0/".Length);
            string[] segments = path.Split('/').Select(Uri.UnescapeDataString).ToArray();
            foreach (var route in routes)
            {
                string[] parts = route.pattern.Split('/');
                if (route.verb != request.HttpMethod || parts.Length != segments.Length) continue;
                if (parts.Where((p, i) => p != "*" && !p.Equals(segments[i], StringComparison.OrdinalIgnoreCase)).Any()) continue;
                return route.answer(segments.Where((s, i) => parts[i] == "*").ToArray(), body);
            }
            throw new Refused(404, "Not found", "No endpoint " + request.HttpMethod + " " + path);
        }

        static object Ok(object data) => new { success = true, version = VERSION, data };

        static NameValueCollection Form(string body) => HttpUtility.ParseQueryString(body);

        /// <summary>The sent value of a form field, an empty one clearing it; the old value when it was not sent.</summary>
        static string Field(NameValueCollection form, string name, string old) =>
            form.AllKeys.Contains(name) ? (form[name] == "" ? null : form[name]) : old;

        static T Find<T>(IEnumerable<T> items, Func<T, bool> match, string what) =>
            items.FirstOrDefault(match) ?? throw new Refused(404, "Not found", "No " + what);

        User FindUser(string id) => Find(state.users, u => u.id == id, "user " + id);
        User FindLogin(string login) => Find(state.users, u => u.login == login, "user with login " + login);
        Course FindCourse(string id) => Find(state.courses, c => c.id == id, "course " + id);
        Curriculum FindCurriculum(string id) => Find(state.curriculums, c => c.id == id, "curriculum " + id);

        /// <summary>The enrolment named by "courseId,userId".</summary>
        Enrolment FindEnrolment(string ids)
        {
            string[] pair = ids.Split(',');
            return Find(state.enrolments, e => pair.Length == 2 && e.course == pair[0] && e.user == pair[1], "user " + ids + " in that course");
        }

        IEnumerable<Enrolment> EnrolmentsOf(User u) => state.enrolments.Where(e => e.user == u.id);

        static object UserRef(User u) => new { id = int.Parse(u.id), u.login };

        static object UserDetails(User u) => new
        {
            u.id, u.user_type_id, u.user_type_name, u.active, u.login, u.name, u.surname, u.email, u.balance,
            branch = (object)null, u.NMLSProvider, u.nmls_id, u.ExamID
        };

        object CourseEntry(Enrolment e) => new
        {
            id = e.course, formatted_name = FindCourse(e.course).name, e.score, is_completed = e.status == "completed",
            e.status, e.issued_certificate, e.from_timestamp, e.to_timestamp
        };

        object UserInfo(User u) => new
        {
            avatar = (string)null, u.email, u.name, u.surname, u.active, u.login, u.balance, branches_ID = (object)null,
            courses = Counted(EnrolmentsOf(u).Select(CourseEntry)),
            skills = Counted(new object[0]), u.NMLSProvider, u.nmls_id, u.ExamID
        };

        static object Counted(IEnumerable<object> items)
        {
            List<object> list = items.ToList();
            return new { count = list.Count, list };
        }

        object CreateUser(User u)
        {
            if (u == null || string.IsNullOrEmpty(u.login) || string.IsNullOrEmpty(u.email))
                throw new Refused(400, "Bad request", "A new account needs a login and an email");
            if (state.users.Any(x => x.login == u.login))
                throw new Refused(409, "Conflict", "The login " + u.login + " is taken");
            u.id = (state.users.Max(x => int.Parse(x.id)) + 1).ToString();
            u.active = "1";
            u.user_type_id = "1";
            u.user_type_name = "Learner";
            u.balance = "0.00";
            state.users.Add(u);
            return Ok(UserRef(u));
        }

        object UpdateUser(User u, NameValueCollection form)
        {
            u.login = Field(form, "login", u.login);
            u.name = Field(form, "name", u.name);
            u.surname = Field(form, "surname", u.surname);
            u.email = Field(form, "email", u.email);
            u.NMLSProvider = Field(form, "NMLSProvider", u.NMLSProvider);
            u.nmls_id = Field(form, "nmls_id", u.nmls_id);
            return Ok(u.id);
        }

        object SetActive(User u, string active)
        {
            u.active = active;
            return Ok(UserRef(u));
        }

        object UsersByEmail(string email)
        {
            var found = state.users.Where(u => u.email == email).ToList();
            if (found.Count == 0) throw new Refused(404, "Not found", "No user with email " + email);
            return Ok(found.Select(u => new
            {
                u.id, u.login, u.name, u.surname, u.email, u.balance, branch = (object)null,
                courses = Counted(EnrolmentsOf(u).Select(CourseEntry))
            }));
        }

        object AccountStatus(NameValueCollection form)
        {
            User u = state.users.FirstOrDefault(x => x.login == form["login"] && x.password == form["password"]);
            return new { success = true, version = VERSION, found = u != null, userId = u == null ? 0 : int.Parse(u.id) };
        }

        object AutoLogin(User u)
        {
            u.token = Guid.NewGuid().ToString("N");
            return Ok("autologin/" + u.login + "?token=" + u.token);
        }

        object Logout(User u)
        {
            u.token = null;
            return Ok(u.login);
        }

        IEnumerable<object> Catalog(User u)
        {
            var courses = state.courses.Where(c => c.show_catalog == "1").Select(c => new
            {
                c.id, c.name, formatted_name = c.name, c.price, price_string = PriceString(c.price), c.description, c.categories_ID,
                category_name = CategoryName(c.categories_ID), type = "course", c.course_type, c.public_id,
                has_course = EnrolmentsOf(u).Any(e => e.course == c.id), has_curriculum = false
            });
            var curriculums = state.curriculums.Where(c => c.show_catalog == "1").Select(c => new
            {
                c.id, c.name, formatted_name = c.name, c.price, price_string = PriceString(c.price), c.description, c.categories_ID,
                category_name = CategoryName(c.categories_ID), type = "curriculum", course_type = (string)null, c.public_id,
                has_course = false, has_curriculum = c.users.Contains(u.id)
            });
            return courses.Cast<object>().Concat(curriculums);
        }

        static string PriceString(decimal? price) => price == null ? "Free" : "$" + price.Value.ToString("0.00");

        string CategoryName(string id) => state.categories.FirstOrDefault(c => c.id == id)?.name;

        static object CategoryOf(Category c) => new { c.id, c.name, branch = (object)null };

        static object CourseDetails(Course c) => new
        {
            c.active, branches_ID = (object)null, c.categories_ID, c.course_code, c.course_type, c.description, c.id, c.name,
            c.price, c.public_id, c.show_catalog
        };

        object CourseOf(Course c) => new
        {
            c.id, c.name, c.description, c.public_id, c.categories_ID, c.price, c.course_code, c.show_catalog,
            branches_ID = (object)null,
            lessons = Counted(c.lessons.Select(l => new
            {
                l.id, l.name, l.active, l.created, formatted_name = l.name, l.description, l.type, l.public_id
            })),
            users = Counted(state.enrolments.Where(e => e.course == c.id).Select(e =>
            {
                User u = FindUser(e.user);
                return new
                {
                    u.id, u.login, u.name, u.surname, u.email, u.active, user_types_ID = u.user_type_id, e.score, e.status,
                    e.from_timestamp, e.to_timestamp, e.issued_certificate, branches_ID = (object)null
                };
            }))
        };

        object Enrol(Course c, User u)
        {
            if (EnrolmentsOf(u).Any(e => e.course == c.id))
                throw new Refused(409, "Conflict", "User " + u.id + " is already in course " + c.id);
            state.enrolments.Add(new Enrolment
            {
                course = c.id, user = u.id, status = "not_attempted",
                from_timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()
            });
            return Ok(UserRef(u));
        }

        object Unenrol(Course c, User u)
        {
            state.enrolments.Remove(FindEnrolment(c.id + "," + u.id));
            return Ok(UserRef(u));
        }

        static object StatusOf(Enrolment e) => new { e.from_timestamp, e.to_timestamp, e.score, e.status, e.sessions_ID };

        object UpdateStatus(Enrolment e, NameValueCollection form)
        {
            e.from_timestamp = Field(form, "from_timestamp", e.from_timestamp);
            e.to_timestamp = Field(form, "to_timestamp", e.to_timestamp);
            e.status = Field(form, "status", e.status);
            e.score = Field(form, "score", e.score);
            e.issued_certificate = Field(form, "issued_certificate", e.issued_certificate);
            return Ok(UserRef(FindUser(e.user)));
        }

        object ContentOf(string id)
        {
            foreach (Lesson l in state.courses.SelectMany(c => c.lessons))
            {
                int i = l.contents.FindIndex(x => x.id == id);
                if (i < 0) continue;
                ContentItem x = l.contents[i];
                return new
                {
                    x.active, x.id, lessons_ID = l.id, x.name, x.options, parent_ID = (object)null,
                    previous_ID = i == 0 ? null : l.contents[i - 1].id, x.public_id, x.timestamp, x.type
                };
            }
            throw new Refused(404, "Not found", "No content " + id);
        }

        object ContentInfo(NameValueCollection form)
        {
            string courseId = form["course_id"], lessonId = form["lesson_id"];
            if (courseId == null && lessonId == null)
                throw new Refused(400, "Bad request", "A course_id or a lesson_id is needed");
            IEnumerable<Lesson> lessons = courseId == null ? state.courses.SelectMany(c => c.lessons) : FindCourse(courseId).lessons;
            if (lessonId != null) lessons = new[] { Find(lessons, l => l.id == lessonId, "lesson " + lessonId) };
            var data = lessons.SelectMany(l => l.contents).Select(x => new { x.id, x.public_id, x.name });
            return new { success = true, version = VERSION, result = new { success = true, data } };
        }

        object CurriculumOf(Curriculum c) => new
        {
            c.active, assign_new_users = "0", avatar = (object)null, branch = new object[0], branches_ID = (object)null,
            category = new { id = c.categories_ID, name = CategoryName(c.categories_ID) }, certificate = (object)null, c.created,
            description = new { html = "<p>" + WebUtility.HtmlEncode(c.description) + "</p>", plain_text = c.description },
            exclude_progress = "0", formatted_name = c.name, c.id, c.name, c.price, c.public_id, c.show_catalog
        };

        object Assign(Curriculum c, User u)
        {
            if (c.users.Contains(u.id))
                throw new Refused(409, "Conflict", "User " + u.id + " already has curriculum " + c.id);
            c.users.Add(u.id);
            return Ok(UserRef(u));
        }

        object Unassign(Curriculum c, User u)
        {
            if (!c.users.Remove(u.id))
                throw new Refused(409, "Conflict", "User " + u.id + " does not have curriculum " + c.id);
            return Ok(UserRef(u));
        }
    }
}
