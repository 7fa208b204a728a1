// Namespaces that pages name only in `using` lines; none of their types is used.
namespace NsCAPDTO { }
namespace NsCAPBAL { }
namespace NsCAPMessages { }
namespace StudentDetails { }
namespace StudentAutoPhoto { }
