/*
 * Runs the program's entry point with the console's input and output swapped for strings. It then
 * checks the printed lines and the enrolment status that the run leaves on the shared server.
 */
using System;
using System.IO;
using Xunit;

namespace LMSAdapter.Tests
{
    [Collection("LMS")]
    public class ProgramTests
    {
        [Fact]
        public void MainHandshakesThenSetsTheLearnersStatus()
        {
            TextWriter output = Console.Out;
            TextReader input = Console.In;
            var printed = new StringWriter();
            try
            {
                Console.SetOut(printed);
                // A single empty line is all the input the run gets.
                Console.SetIn(new StringReader(Environment.NewLine));
                typeof(Users).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restoring the console in finally keeps it working for later tests even if Main
                // throws.
                Console.SetOut(output);
                Console.SetIn(input);
            }

            Assert.Contains("Handshake DONE :", printed.ToString());
            Assert.Contains("Curriculum Added True", printed.ToString());
            CourseUserStatusResponse status = new Courses().GetCourseUserStatus(1012, 5619);
            Assert.Equal("Registered", status.data.status);
            // This exact value must be the one that Main writes for user 5619 in course 1012.
            Assert.Equal("1629968683", status.data.from_timestamp);
        }
    }
}
