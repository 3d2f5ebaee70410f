/*
 * A tree node for a file view that holds four string properties and a list of child nodes, and
 * raises PropertyChanged with the property's name whenever a setter gets a different value. Two
 * nodes are equal when all four strings match and their children are the same objects in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace OBDATEC
{
    public class FileTreeNode : INotifyPropertyChanged
    {
        private string _name = "";
        public string Name
        {
            get { return _name; }
            set
            {
                // Only a changed value raises the event, so assigning the same string again
                // notifies no listeners.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _displayName = "";
        public string DispayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DispayName");
                }
            }
        }
        private string _icon = "";
        public string Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }
        /// <summary>
        /// Writing this public field directly skips the change notification that the AnalysizeFlag
        /// setter raises.
        /// </summary>
        public string _analysizedflag = "";
        public string AnalysizeFlag
        {
            get { return _analysizedflag; }
            set
            {
                if (_analysizedflag != value)
                {
                    _analysizedflag = value;
                    OnPropertyChanged("AnalysizeFlag");
                }
            }
        }
        public FileTreeNode()
        {
            // Each node starts with an empty, non-null list of children.
            Children = new List<FileTreeNode>();
        }

        public bool HasChildren()
        {
            // A null list and an empty list both count as having no children.
            if (Children == null || Children.Count == 0)
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            bool b = false;
            FileTreeNode node = obj as FileTreeNode;
            if (node == null)
                return b;
            if (node.Name == Name &&
               node.DispayName == DispayName &&
               node.Icon == Icon &&
               node.AnalysizeFlag == AnalysizeFlag &&
               node.Children.Count == Children.Count)
            {
                b = true;
                // Children are compared by reference at each position, so two nodes whose lists
                // hold equal but distinct child nodes compare unequal.
                for (int i = 0; i < node.Children.Count; i++)
                {
                    if ((object)node.Children[i] != (object)Children[i])
                        b = false;
                }
            }

            return b;
        }
        ~FileTreeNode()
        {
            if (Children != null && Children.Count > 0)
                Children.Clear();
            Children = null;
        }
        public List<FileTreeNode> Children { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
