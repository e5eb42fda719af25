/*
 * Tests alert scheduling and messaging lookups. scheduledate turns a repeat type, period, day,
 * hour and weekday flags into the next run after a given time, and refuses schedules that lack an
 * hour or a period. The at and schedule helpers build these inputs, and at parses with a fixed
 * format and the invariant culture so the results do not depend on the machine's locale. The other
 * tests check msglistener on unreadable event XML, status texts from the sample installation's
 * language file and the page-key table in Msglinks.
 */
using System;
using System.Globalization;
using System.Linq;
using Fendetec.Messaging;
using Fendetec.Util;
using Xunit;

namespace Fendetec.Tests
{
    public class MessagingTests
    {
        private static DateTime at(string str_date)
        {
            return DateTime.ParseExact(str_date, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies the arguments onto a fresh scheduledate. The weekday flags are given as a digit
        /// string and turned into ints by subtracting '0', so 0100100 becomes 0,1,0,0,1,0,0.
        /// </summary>
        private static scheduledate schedule(int int_type, int int_period, int int_periodtype, int int_day, int int_hour, string str_weekdays)
        {
            scheduledate obj_schedule = new scheduledate();
            obj_schedule.repeattype = int_type;
            obj_schedule.repeatfrequency = int_period;
            obj_schedule.repeatfrequencytype = int_periodtype;
            obj_schedule.specifieddayinmonth = int_day;
            obj_schedule.specifiedhourinaday = int_hour;
            // One flag a day, Sunday first, as clientalertschedule hands day1 to day7 over.
            obj_schedule.specifiedweekdays = str_weekdays.Select(c => c - '0').ToArray();
            return obj_schedule;
        }

        // 2024-03-04 is a Monday.
        [Theory]
        [InlineData(3, 0, 0, 0, 14, "0000000", "2024-03-05 09:30", "2024-03-05 14:00")] // daily, hour still ahead
        [InlineData(3, 0, 0, 0, 14, "0000000", "2024-03-05 15:00", "2024-03-06 14:00")] // daily, hour already past
        [InlineData(4, 0, 0, 0, 9, "0100100", "2024-03-07 10:00", "2024-03-11 09:00")]  // Mondays and Thursdays, Thursday's hour past
        [InlineData(4, 0, 0, 0, 9, "0100000", "2024-03-04 10:00", "2024-03-11 09:00")]  // Mondays only, Monday's hour past
        [InlineData(5, 0, 0, 10, 9, "0000000", "2024-03-05 00:00", "2024-03-10 09:00")] // monthly on the 10th
        [InlineData(5, 0, 0, 10, 9, "0000000", "2024-03-12 08:00", "2024-04-10 09:00")] // monthly, the 10th already past
        [InlineData(5, 0, 0, 31, 9, "0000000", "2024-02-10 00:00", "2024-02-29 09:00")] // monthly on the 31st, in February
        [InlineData(1, 2, 4, 0, 0, "0000000", "2024-03-05 10:00", "2024-03-19 10:00")]  // every 2 weeks
        public void scheduledate_gives_the_next_run_of_an_alert(int int_type, int int_period, int int_periodtype, int int_day, int int_hour, string str_weekdays, string str_from, string str_next)
        {
            // The rows trace as follows. 7 March 2024 is a Thursday, and with 09:00 already past,
            // the flags 0100100 (Sunday first, so Monday and Thursday) lead to Monday 11 March.
            // With only Monday flagged and Monday's hour past, the run moves a full week. 2024 is
            // a leap year, so a monthly day of 31 lands on 29 February. Every 2 weeks adds 14 days
            // and keeps the time of day.
            using (scheduledate obj_schedule = schedule(int_type, int_period, int_periodtype, int_day, int_hour, str_weekdays))
            {
                DateTime obj_next;
                bool bool_next;
                // process hands back the next run and a flag through out parameters; every row
                // here expects the flag to be set.
                obj_schedule.process(at(str_from), out obj_next, out bool_next);
                Assert.True(bool_next);
                Assert.Equal(at(str_next), obj_next);
            }
        }

        [Fact]
        public void scheduledate_refuses_a_schedule_without_hour_or_period()
        {
            DateTime obj_next;
            bool bool_next;
            using (scheduledate obj_daily = schedule(3, 0, 0, 0, 0, "0000000"))
            {
                // A daily schedule with hour 0 is refused with the hour constant, and a
                // period-based one with frequency 0 gets the frequency constant. Neither gives a
                // next run.
                Assert.Equal(messagingconstants.ALERTSCHEDULE_RPTFREQHRGREATZERO, obj_daily.process(at("2024-03-05 09:30"), out obj_next, out bool_next));
                Assert.False(bool_next);
            }
            using (scheduledate obj_periodic = schedule(1, 0, 4, 0, 0, "0000000"))
            {
                Assert.Equal(messagingconstants.ALERTSCHEDULE_RPTFREQGREATZERO, obj_periodic.process(at("2024-03-05 09:30"), out obj_next, out bool_next));
                Assert.False(bool_next);
            }
        }

        [Fact]
        public void msglistener_reports_an_event_whose_xml_it_cannot_read()
        {
            using (karomidb obj_db = new karomidb("demo", UtilTests.sampledir()))
            using (msglistener obj_listener = new msglistener())
            {
                string str_objectid, str_moduleid, str_eventid;
                obj_listener.db = obj_db;
                // The event XML stops mid-element. Both calls expect -1, whether the second
                // argument is given or empty.
                Assert.Equal(-1, obj_listener.invoke("22", "1", "2201", "22E0134", "<Event><source>", out str_objectid, out str_moduleid, out str_eventid));
                Assert.Equal(-1, obj_listener.invoke("22", "", "2205", "22E0134", "<Event><source>", out str_objectid, out str_moduleid, out str_eventid));
            }
        }

        [Fact]
        public void messagingconstants_gives_each_event_status_its_own_text()
        {
            using (messagingconstants obj_constants = new messagingconstants())
            {
                obj_constants.loadlanguage("en-GB", System.IO.Path.Combine(UtilTests.sampledir(), "karomiweb"));
                // Each constant maps to a distinct sentence from the sample installation's en-GB
                // file.
                Assert.Equal("The source module id is not valid.", obj_constants.getstatustext(messagingconstants.EVENT_SOURCEMODULEID_INVALID));
                Assert.Equal("The destination module id is not valid.", obj_constants.getstatustext(messagingconstants.EVENT_DESTMODULEID_INVALID));
                Assert.Equal("The event already exists.", obj_constants.getstatustext(messagingconstants.EVENT_EXISTS));
            }
        }

        [Fact]
        public void msglinks_maps_a_page_key_to_its_address()
        {
            Assert.Equal("/messaging/admin/alertschedule/default.aspx", Msglinks.pageurl("MSG_ALERT_SCHEDULE"));
            // The lookup is case-sensitive: the lower-case key finds nothing and gives an empty
            // string.
            Assert.Equal("", Msglinks.pageurl("msg_alert_schedule"));
        }
    }
}
