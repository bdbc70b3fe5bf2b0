/*
 * Reads the student's e-learning assignments and quizzes from the server, either for one day or
 * from a date on. The same date format is used in every query.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using simaknext.Constants;
using simaknext.Models;
using simaknext.Services.RequestProvider;

namespace simaknext.Services.ELearning
{
    // "tanggal" asks for that day only, "mulai" for that day and after.
    public class ELearningService : IELearningService
    {
        private readonly IRequestProvider _requestProvider;

        public ELearningService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public Task<List<CourseAssignment>> GetTodayAssignment(DateTime today)
        {
            // Only the date part of today is sent; its time of day is dropped.
            return _requestProvider.GetAsync<List<CourseAssignment>>(Rest.RestUrl + "elearning/tugas?tanggal=" + Tanggal(today));
        }

        public Task<List<CourseAssignment>> GetAllAssignment(DateTime startDate)
        {
            // Sends the start date with "mulai", so the result covers that day and the days after
            // it.
            return _requestProvider.GetAsync<List<CourseAssignment>>(Rest.RestUrl + "elearning/tugas?mulai=" + Tanggal(startDate));
        }

        public Task<List<CourseQuiz>> GetTodayQuiz(DateTime today)
        {
            return _requestProvider.GetAsync<List<CourseQuiz>>(Rest.RestUrl + "elearning/quiz?tanggal=" + Tanggal(today));
        }

        public Task<List<CourseQuiz>> GetAllQuiz(DateTime startDate)
        {
            return _requestProvider.GetAsync<List<CourseQuiz>>(Rest.RestUrl + "elearning/quiz?mulai=" + Tanggal(startDate));
        }

        private static string Tanggal(DateTime tanggal)
        {
            // Invariant culture keeps the Gregorian calendar and ASCII digits whatever the device
            // locale is, so the server always gets a four-digit year, month and day joined by
            // dashes.
            return tanggal.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
