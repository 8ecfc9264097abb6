/*
 * Describes one credited person, with name parts and a role; ProgramDataModel and VodDataModel
 * group these in lists under string keys.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class PersonDataModel : BaseDataModel
	{
		public int Id { get; set; }
		public string Codename { get; set; }
		public string FullName { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string RoleCodename { get; set; }
		public string RoleName { get; set; }
		public string FunctionDescription { get; set; }
	}
}
