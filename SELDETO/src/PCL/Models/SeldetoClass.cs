/*
 * Bindable model of a class: instructors, students, a code, a date and a saved session score. Each
 * setter replaces the whole value and raises a change notification named after the property. Adds
 * and removes inside the observable collections notify through the collections themselves, not
 * through these properties.
 */
using System;
using Zalrevel.Common.PCL;
using System.Collections.ObjectModel;

namespace SELDETO.PCL.Models
{
    public class SeldetoClass : NotifyPropertyChanged
    {
        /// <summary>
        /// No constructor creates the collections, so both stay null until assigned and must be set
        /// before items are added.
        /// </summary>
        private ObservableCollection<Instructor> _instructors;

        private ObservableCollection<Student> _students;

        private string _code;

        private DateTime _date;
		
        /// <summary>
        /// Holds a whole saved session record as this class's score.
        /// </summary>
        private SaveableSessionEvent _score;

        public ObservableCollection<Instructor> Instructors
        {
            get
            {
                return _instructors;
            }

            set
            {
                _instructors = value;
                OnPropertyChanged("Instructors");
            }
        }

        public ObservableCollection<Student> Students
        {
            get
            {
                return _students;
            }

            set
            {
                _students = value;
                OnPropertyChanged("Students");
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }

            set
            {
                _code = value;
                OnPropertyChanged("Code");
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }

            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }
		
        public SaveableSessionEvent Score
        {
            get
            {
                return _score;
            }

            set
            {
                _score = value;
                OnPropertyChanged("Score");
            }
        }
    }
}
