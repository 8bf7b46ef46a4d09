/*
 * Holds one bindable group of keyword suggestions: a header, its KeywordNames list and an expanded
 * flag. Each setter stores its value, then raises PropertyChanged with the property's name so
 * bound views refresh. Setting IsExpanded also sets Rotationvalue to 90 or -90.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Briralix.DriverMobile.Services.Models
{
    public class KeywordsSuggestion : INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves IsExpanded false while Rotationvalue keeps its initial 90 until IsExpanded is
        /// assigned.
        /// </summary>
        public KeywordsSuggestion()
        {

        }

        /// <summary>
        /// Assigns through the setters, so each raises PropertyChanged; passing false for
        /// _isExpanded gives Rotationvalue -90.
        /// </summary>
        public KeywordsSuggestion(string _headerName, List<KeywordNames> _list, bool _isExpanded)
        {
            HeaderName = _headerName;
            Keywordslist = _list;
            IsExpanded = _isExpanded;
        }

        private string headername;
        public string HeaderName
        {
            get { return headername; }
            set
            {
                headername = value;
                OnPropertyChanged("HeaderName");
            }
        }

        private List<KeywordNames> keywordsList;
        public List<KeywordNames> Keywordslist
        {
            get { return keywordsList; }
            set
            {
                keywordsList = value;
                OnPropertyChanged("Keywordslist");
            }
        }

        private bool isexpanded;
        public bool IsExpanded
        {

            get { return isexpanded; }
            set
            {
                isexpanded = value;
                // Rotationvalue changes and notifies before IsExpanded's own notification fires.
                Rotationvalue = isexpanded ? 90 : -90;
                OnPropertyChanged("IsExpanded");
            }
        }

        private int rotationvalue = 90;
        public int Rotationvalue
        {
            get { return rotationvalue; }
            set
            {
                rotationvalue = value;
                OnPropertyChanged("Rotationvalue");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
