/*
 * Console entry point that runs one scripted exchange with the LMS. It sets the allowed TLS
 * versions, performs a handshake, sends a course status update built from a hand-filled
 * CourseInfo, and prints the success flag. Testing and ToCSV are helpers that Main does not call:
 * one exercises log4net output with a forced exception, and the other writes lines to a file.
 */
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;

namespace LMSAdapter
{
    class Program
    {
        static void Main(string[] args)
        {
            // Sends log4net's output to the console, as Testing does.
            BasicConfigurator.Configure();

            // Must run before the first request, because it governs the protocols offered on later
            // HTTPS connections; TLS 1.0, 1.1 and 1.2 are all enabled.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // The handshake reply is discarded, and the update below runs whether or not the
            // handshake succeeded.
            new Users().PerformHandshake();

            Console.WriteLine("Handshake DONE :");

            CourseInfo courseInfo = new CourseInfo();
            courseInfo.id = "1012";
            courseInfo.from_timestamp = "1629968683";
            courseInfo.status = "registered";

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            KeyValuePair<string, string> kp1 = new KeyValuePair<string, string>("from_timestamp", courseInfo.from_timestamp);
            // to_timestamp, score and issued_certificate are never set, so kp2, kp4 and kp5 carry
            // null values, yet they are still added to the list.
            KeyValuePair<string, string> kp2 = new KeyValuePair<string, string>("to_timestamp", courseInfo.to_timestamp);
            KeyValuePair<string, string> kp3 = new KeyValuePair<string, string>("status", courseInfo.status);
            KeyValuePair<string, string> kp4 = new KeyValuePair<string, string>("score", courseInfo.score);
            KeyValuePair<string, string> kp5 = new KeyValuePair<string, string>("issued_certificate", courseInfo.issued_certificate != null ? courseInfo.issued_certificate.ToString() : null);

            keys.Add(kp1);
            keys.Add(kp2);
            keys.Add(kp3);
            keys.Add(kp4);
            keys.Add(kp5);

            // Convert.ToInt32 turns the id text "1012" into the int 1012 for the course argument.
            LMSResponse resUpdateCourseDetails = new Courses().UpdateUserCourseDetails(Convert.ToInt32(courseInfo.id), 5619, keys);

            Console.WriteLine("Curriculum Added " + resUpdateCourseDetails.success);

            // Waits for Enter so the console output stays visible.
            Console.ReadLine();
        }

        internal static void Testing()
        {
            BasicConfigurator.Configure();

            ILog log = LogManager.GetLogger(typeof(Program)); // typeof(Program) is the class that I am logging from.

            try
            {
                string text = string.Empty;
                // Substring(0, 4) on an empty string throws ArgumentOutOfRangeException, so the
                // catch always logs an error.
                string str = text.Substring(0, 4);
            }
            catch (Exception ex)
            {
                log.Error("Error Message: " + ex.Message);
            }
        }

        public static void ToCSV(string headers, List<string> stringList, string strFilePath)
        {
            try
            {
                using StreamWriter writer = new StreamWriter(strFilePath, false);
                writer.WriteLine(headers);
                for (int i = 0; i < stringList.Count; i++)
                {
                    writer.WriteLine(stringList[i].ToString());
                }
                // Writes one extra empty line after the last row; append is false, so an existing
                // file is overwritten.
                writer.Write(writer.NewLine);
                writer.Close();
            }
            catch (Exception e)
            {
                // Errors go to the console only; the writer is closed when a write throws too.
                Console.WriteLine(e);
            }
        }
    }
}
