/*
 * Maps a quiz score row: quiz id, creation time, percentage and time spent. Created_ts stays a
 * 64-bit value, while the other fields are narrowed to int on read.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class QuizScoreDAO
    {
        private Int64 _id;
        private Int64 _quiz_id;
        private Int64 _created_ts;
        private Int64 _percentage;
        private Int64 _time_spent;

        public int Id
        {
            get { return (Int32)_id; }
            set { _id = value; }
        }

        public int Quiz_id
        {
            get { return (Int32)_quiz_id; }
            set { _quiz_id = value; }
        }

        public Int64 Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public int Percentage
        {
            get { return (Int32)_percentage; }
            set { _percentage = value; }
        }

        public int Time_spent
        {
            get { return (Int32)_time_spent; }
            set { _time_spent = value; }
        }
    }
}
