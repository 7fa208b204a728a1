// Student counselling assignments (Academics_StudentCounsellingAssignments): pick a class and a faculty
// member of a department, move the class's students to the faculty member's list and save it.
// The picker shows no section, so every call passes section 0 (all sections).

function _onBodyLoad() {
    var res = Academics_StudentCounsellingAssignments.FillDepartments();
    $('#tddept').html(res.error == null ? res.value : res.error.Message);
    $('#studentRow, #studentListRow').hide();
}

function _classChosen() {
    return getCourseId() != '-1' && getBranchId() != '-1' && getSemesterId() != '-1';
}

function _onShowClick() {
    $('#dvStudents, #divAssgnStudents').html('');
    if (!_classChosen()) return;
    var res = Academics_StudentCounsellingAssignments.FillStudents(getCourseId(), getBranchId(), getSemesterId(), 0);
    $('#dvStudents').html(res.error == null ? res.value : res.error.Message);
    $('#hdnManualAssignment').val('Y');
    $('#studentRow, #studentListRow').show();
    fillAssignedStudentsByFaculty();
    ResizeIFrame();
}

function fillEmployees() {
    $('#tdemp, #divAssgnStudents').html('');
    var dept = $('#ddlDepartments').val();
    if (dept == '0') return;
    var res = Academics_StudentCounsellingAssignments.FillEmployees(dept);
    $('#tdemp').html(res.error == null ? res.value : res.error.Message);
    fillAssignedStudentsByFaculty();
}

function fillAssignedStudentsByFaculty() {
    var staff = $('#ddlStaff').val();
    $('#hdnSelectedFaculty').val(staff == null ? '' : staff);
    if (staff == null || !_classChosen()) return;
    var res = Academics_StudentCounsellingAssignments.getStudentsWithCounStaffAssigned(getCourseId(), getBranchId(), getSemesterId(), 0, staff);
    $('#divAssgnStudents').html(res.error == null ? res.value : res.error.Message);
}

// Copies the students selected on the left to the faculty member's list (once each).
function _AddToStudentToList() {
    $('#ddlStudents option:selected').each(function () {
        if (this.value != '0' && $('#ddlAssgnStudents option[value="' + this.value + '"]').length == 0)
            $('#ddlAssgnStudents').append($('<option></option>').val(this.value).text(this.text));
    });
}

function _onRemoveStudentFromList() {
    $('#ddlAssgnStudents option:selected').remove();
}

// Shows or hides the lists to pick the students by hand.
function _onManualAssignmentClick() {
    var manual = $('#hdnManualAssignment').val() != 'Y';
    $('#hdnManualAssignment').val(manual ? 'Y' : 'N');
    $('#studentRow, #studentListRow').toggle(manual);
    ResizeIFrame();
}

function _saveStudentsToList() {
    if (!_classChosen()) { alert('Select the course, branch and semester'); return; }
    var staff = $('#ddlStaff').val();
    if (staff == null) { alert('Select the department and the faculty member'); return; }
    var ids = $('#ddlAssgnStudents option').map(function () { return this.value; }).get();
    var res = Academics_StudentCounsellingAssignments.saveSaveFacultyAssignment(ids, staff, getCourseId(), getBranchId(), getSemesterId(), 0);
    if (res.error != null) { alert(res.error.Message); return; }
    if (res.value != '') { alert(res.value); return; }
    alert('Saved');
    _onShowClick();
}
