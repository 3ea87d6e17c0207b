/*
 * Serializable announcement with a long ID and a title and body, each supplied separately in
 * English and Arabic.
 */
using System;

namespace Melvovan.Models.LearningManagement
{
    [Serializable]
    public class LearningAnnouncement
    {
        public long AnnouncementID { get; set; }
        public string AnnouncementTitleEN { get; set; }
        public string AnnouncementTitleAR { get; set; }
        public string AnnouncementBodyEN { get; set; }
        public string AnnouncementBodyAR { get; set; }
    }
}
