/*
 * Tests Curriculums against the shared in-process LmsServer, checking assignment through the
 * user's catalog, where a curriculum entry's has_curriculum is true when the curriculum's user
 * list holds that user.
 */
using System.Linq;
using Xunit;

namespace LMSAdapter.Tests
{
    [Collection("LMS")]
    public class CurriculumsTests
    {
        readonly Curriculums curriculums = new Curriculums();

        /// <summary>
        /// Single throws unless curriculum 7 appears in the catalog, and the catalog keeps only
        /// entries whose show_catalog is "1".
        /// </summary>
        static bool HasCurriculum(int userId, string curriculumId) =>
            new Users().GetCatelogList(userId).Single(c => c.type == "curriculum" && c.id == curriculumId).has_curriculum;

        [Fact]
        public void AddUserAssignsTheCurriculum()
        {
            int id = LmsFixture.NewUser().data.id;
            LMSResponse reply = curriculums.AddUser(7, id);
            Assert.True(reply.success);
            Assert.Equal((7, id), (reply.curriculum_id, reply.user_id));
            Assert.True(HasCurriculum(id, "7"));
            // A second assignment is refused with 409, which gives success false.
            Assert.False(curriculums.AddUser(7, id).success);
        }

        [Fact]
        public void RemoveUserUnassignsTheCurriculum()
        {
            int id = LmsFixture.NewUser().data.id;
            curriculums.AddUser(7, id);
            Assert.True(curriculums.RemoveUser(7, id).success);
            Assert.False(HasCurriculum(id, "7"));
        }

        [Fact]
        public void CurriculumListHoldsEveryCurriculum()
        {
            var list = curriculums.GetCurriculumList();
            Assert.Equal(new[] { "7", "8" }, list.Select(c => c.id));
            // The category name is looked up from the curriculum's categories_ID.
            Assert.Equal(("Licensing Track", "Compliance"), (list[0].name, list[0].category.name));
        }
    }
}
