/*
 * Fetches course assignments and quizzes, either for one day or everything from a start date
 * onward.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using simaknext.Models;

namespace simaknext.Services.ELearning
{
    public interface IELearningService
    {
        /// <summary>
        /// The day is passed in rather than read from the clock, so callers decide which day counts
        /// as today.
        /// </summary>
        Task<List<CourseAssignment>> GetTodayAssignment(DateTime today);

        Task<List<CourseAssignment>> GetAllAssignment(DateTime startDate);

        Task<List<CourseQuiz>> GetTodayQuiz(DateTime today);

        Task<List<CourseQuiz>> GetAllQuiz(DateTime startDate);

    }
}
