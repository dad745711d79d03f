/*
 * Maps one quiz item row with its quiz id, group number and test flag. All four values are stored
 * as Int64 and exposed as int through narrowing casts.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class QuizItemDAO
    {
        private Int64 _id;
        private Int64 _quiz_id;
        private Int64 _group_nr;
        private Int64 _test_flag;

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

        public int Group_nr
        {
            get { return (Int32)_group_nr; }
            set { _group_nr = value; }
        }

        public int Test_flag
        {
            get { return (Int32)_test_flag; }
            set { _test_flag = value; }
        }

    }
}
