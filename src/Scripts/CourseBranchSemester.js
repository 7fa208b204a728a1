// Client side of the course / branch / semester / section picker (CourseBranchSemester.cs).
// The selects and hidden fields of a picker have the ids <picker>_ddlCourse, <picker>_hdnCourseId...
var CBS_pickers = {};
var CBS_last = null;

function CBS_init(id, data) {
    CBS_pickers[id] = data;
    CBS_last = id;
    var course = document.getElementById(id + '_hdnCourseId').value;
    if (course != '-1') document.getElementById(id + '_ddlCourse').value = course;
    CBS_fill(id, 'Course', false);
}

function CBS_options(select, rows, selected) {
    select.options.length = 0;
    select.options.add(new Option('-Select-', '-1'));
    for (var i = 0; i < rows.length; i++) select.options.add(new Option(rows[i][1], rows[i][0]));
    select.value = selected;
    if (select.selectedIndex < 0) select.value = '-1';
}

// Refills the selects below the one that changed and copies every select into its hidden field.
function CBS_fill(id, level, changed) {
    var data = CBS_pickers[id];
    var el = function (name) { return document.getElementById(id + '_' + name); };
    var course = el('ddlCourse').value;
    if (level == 'Course') {
        var branches = [], semesters = [];
        for (var i = 0; i < data.branches.length; i++)
            if (data.branches[i][0] == course) branches.push([data.branches[i][1], data.branches[i][2]]);
        for (var i = 0; i < data.semesters.length; i++)
            if (data.semesters[i][0] == course) semesters.push([data.semesters[i][1], data.semesters[i][2]]);
        CBS_options(el('ddlBranch'), branches, changed ? '-1' : el('hdnBranchId').value);
        CBS_options(el('ddlSem'), semesters, changed ? '-1' : el('hdnSemesterId').value);
    }
    var section = el('ddlSection');
    if (section != null && level != 'Section') {
        var count = 1, sections = [];
        for (var i = 0; i < data.sections.length; i++) {
            var s = data.sections[i];
            if (s[0] == course && s[1] == el('ddlBranch').value && s[2] == el('ddlSem').value) count = s[3];
        }
        for (var n = 1; n <= count; n++) sections.push([n, String.fromCharCode(64 + n)]);
        CBS_options(section, sections, changed ? (count == 1 ? '1' : '-1') : el('hdnSectionId').value);
    }
    el('hdnCourseId').value = course;
    el('hdnBranchId').value = el('ddlBranch').value;
    el('hdnSemesterId').value = el('ddlSem').value;
    if (section != null) el('hdnSectionId').value = section.value;
}

function CBS_onChange(select, level) {
    var id = select.id.substring(0, select.id.lastIndexOf('_'));
    CBS_fill(id, level, true);
    var script = CBS_pickers[id].methods[level];
    if (script) (0, eval)(script);
}

function getCourseId() { return document.getElementById(CBS_last + '_hdnCourseId').value; }
function getBranchId() { return document.getElementById(CBS_last + '_hdnBranchId').value; }
function getSemesterId() { return document.getElementById(CBS_last + '_hdnSemesterId').value; }
function getSectionId() { return document.getElementById(CBS_last + '_hdnSectionId').value; }
