# Turns the R.txt that aapt writes for Resources/ into the C# Resource class the Droid code reads
# (Resource.Layout.Tabbar, ...). Layout files are named in lower case, as aapt requires; their
# ids take the capitalised name the code uses.
BEGIN { print "// Generated at build time from aapt's R.txt by Resource.awk."; print "namespace Briralix.DriverMobile.Droid"; print "{"; print "    public partial class Resource"; print "    {" }
$1 == "int" {
    type = toupper(substr($2, 1, 1)) substr($2, 2)
    name = $3
    if ($2 == "layout") name = toupper(substr(name, 1, 1)) substr(name, 2)
    printf "        public static partial class %s { public const int %s = %s; }\n", type, name, $4
}
END { print "    }"; print "}" }
