/*
 * Tests Courses against the LmsServer that the shared LmsFixture runs in-process for the "LMS"
 * collection, asserting on records the server loaded at start, such as courses 1012 to 1014 and
 * user 5620. That state lives in memory for the whole run and every test in the collection shares
 * it. So each test that enrols or changes someone first makes its own account with
 * LmsFixture.NewUser, which leaves the loaded enrolments that other tests read as they were.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace LMSAdapter.Tests
{
    [Collection("LMS")]
    public class CoursesTests
    {
        readonly Courses courses = new Courses();

        [Fact]
        public void AddUserEnrolsInTheCourse()
        {
            int id = LmsFixture.NewUser().data.id;
            LMSResponse reply = courses.AddUser(1013, id);
            Assert.True(reply.success);
            Assert.Equal((1013, id), (reply.course_id, reply.user_id));
            // The server records a new enrolment with status "not_attempted", and the course
            // details list it among the enrolled users.
            Assert.Contains(courses.GetCourseDetailsWithAssociatedUserList(1013).users.list, u => u.id == id.ToString() && u.status == "not_attempted");
        }

        [Fact]
        public void RemoveUserTakesTheUserOutOfTheCourse()
        {
            int id = LmsFixture.NewUser().data.id;
            courses.AddUser(1013, id);
            Assert.True(courses.RemoveUser(1013, id).success);
            Assert.DoesNotContain(courses.GetCourseDetailsWithAssociatedUserList(1013).users.list, u => u.id == id.ToString());
            // A second removal finds no enrolment, so the server refuses with 404, and the reply
            // comes back with success false rather than as null.
            Assert.False(courses.RemoveUser(1013, id).success);
        }

        [Fact]
        public void CategoriesAreAllForZeroAndOneForAnId()
        {
            // An id of 0 asks for every category, in the server's list order.
            Assert.Equal(new[] { "Compliance", "Ethics", "Continuing Education" }, courses.GetCoursesCategory(0).Select(c => c.name));
            Category one = Assert.Single(courses.GetCoursesCategory(2));
            Assert.Equal(("2", "Ethics"), (one.id, one.name));
            // 99 names no category, and the test expects null here rather than an error envelope.
            Assert.Null(courses.GetCoursesCategory(99));
        }

        [Fact]
        public void CoursesListHoldsEveryCourse()
        {
            var list = courses.GetCoursesList();
            Assert.Equal(new[] { "1012", "1013", "1014" }, list.Select(c => c.id));
            // Inactive courses are listed as well, because this list is not filtered the way the
            // catalog is.
            Assert.Equal(0, list.Single(c => c.id == "1014").active);
        }

        [Fact]
        public void CourseDetailsHoldLessonsAndEnrolledUsers()
        {
            Course course = courses.GetCourseDetailsWithAssociatedUserList(1012);
            Assert.Equal("Mortgage Compliance Basics", course.name);
            Assert.Equal(new[] { "301", "302" }, course.lessons.list.Select(l => l.id));
            // User 5620's score in course 1012 is read from the course's list of enrolled users.
            Assert.Equal("40", course.users.list.Single(u => u.id == "5620").score);
        }

        [Fact]
        public void CourseUserStatusIsShownAsWords()
        {
            int id = LmsFixture.NewUser().data.id;
            courses.AddUser(1012, id);
            CourseUserStatusResponse status = courses.GetCourseUserStatus(1012, id);
            // The server stores "not_attempted", and the adapter is expected to give it back as
            // "Not Attempted".
            Assert.Equal("Not Attempted", status.data.status);
            Assert.Equal((1012, id), (status.course_id, status.user_id));
        }

        [Fact]
        public void ContentDetailsAreOneItem()
        {
            Content content = courses.GetContentDetails(9004).data;
            // 9004 is the second item of lesson 302, so previous_ID is 9003, the item before it,
            // and the first item of a lesson would have null.
            Assert.Equal(("Final test", "302", "9003"), (content.name, content.lessons_ID, content.previous_ID));
        }

        [Fact]
        public void TestAttemptsAreTheEnrolmentsOwn()
        {
            var attempts = courses.GetCourseUserTestAttempts(1013, 5620).data;
            // The attempts come back in the order they are stored on the enrolment of user 5620 in
            // course 1013.
            Assert.Equal(new[] { "65", "92" }, attempts.Select(a => a.score));
        }

        [Fact]
        public void UpdateUserCourseDetailsSetsAndClearsTheFieldsSent()
        {
            int id = LmsFixture.NewUser().data.id;
            courses.AddUser(1012, id);
            // A null value asks for that field to be cleared. The server clears a field that is
            // sent empty and keeps any field that is not sent at all.
            var fields = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("status", "completed"),
                new KeyValuePair<string, string>("score", "88"),
                new KeyValuePair<string, string>("from_timestamp", null),
            };
            Assert.True(courses.UpdateUserCourseDetails(1012, id, fields).success);
            CourseUserStatus status = courses.GetCourseUserStatus(1012, id).data;
            // The stored "completed" is read back as the word "Completed", and the cleared
            // from_timestamp comes back null.
            Assert.Equal(("Completed", "88", null), (status.status, status.score, status.from_timestamp));
        }

        [Fact]
        public void RefusalsComeBackAsTheEnvelopeOrAsNull()
        {
            LMSResponse again = courses.AddUser(1012, 5619);
            Assert.False(again.success);
            // 5619 is already enrolled in 1012 in the loaded state, so the server answers 409
            // Conflict, and the envelope still carries both ids.
            Assert.Equal(409, again.error.code);
            Assert.Equal((1012, 5619), (again.course_id, again.user_id));

            // Unlike AddUser, UpdateUserCourseDetails gives null on a refusal; here the server
            // finds no enrolment of 5619 in course 1013.
            Assert.Null(courses.UpdateUserCourseDetails(1013, 5619, new List<KeyValuePair<string, string>>()));
        }
    }
}
