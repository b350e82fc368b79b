using System.Collections.Generic;

namespace Zenvavan.TalvaVel.Tools.Model.Parameter
{
    /// <summary>
    /// An area usage category: its code and name.
    /// </summary>
    public class Category
    {
        private static readonly Dictionary<ProjectType, Category[]> categories = new Dictionary<ProjectType, Category[]>
        {
            [ProjectType.Residential] = new[]
            {
                new Category { Code = "1", Name = "Residence" },
                new Category { Code = "2", Name = "Balcony" },
                new Category { Code = "3", Name = "Storage" },
                new Category { Code = "4", Name = "Parking" },
            },
            [ProjectType.Industral] = new[]
            {
                new Category { Code = "1", Name = "Industry" },
                new Category { Code = "2", Name = "Office" },
                new Category { Code = "3", Name = "Storage" },
            },
            [ProjectType.Project] = new[]
            {
                new Category { Code = "1", Name = "Main area" },
                new Category { Code = "2", Name = "Service area" },
            },
        };

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The categories of the project type; none for an undefined one.
        /// </summary>
        public static IEnumerable<Category> GetCategories(ProjectType type)
        {
            return categories.TryGetValue(type, out Category[] list) ? list : new Category[0];
        }
    }
}
