// Script of AbsentiesReport.aspx: the students absent on a date, or on each of the last N days the class met.

// The periods of the course's semester chosen (ddlPeriods).
function _fillPeriods() {
    var res = Academics_AbsentiesReport.FillPeriods(getCourseId(), getSemesterId());
    document.getElementById('tdPeriods').innerHTML = res.error == null ? res.value : res.error.Message;
    document.getElementById('tblabsents').innerHTML = '';
}

// The branch and semester lists start with "-All-" (0): every branch / semester of the course.
function changeSelectToAll() {
    var names = ['ddlBranch', 'ddlSem'], hidden = ['hdnBranchId', 'hdnSemesterId'];
    for (var i = 0; i < names.length; i++) {
        var select = document.getElementById('CourseBranchSemester1_' + names[i]);
        select.options[0] = new Option('-All-', '0');
        select.value = '0';
        document.getElementById('CourseBranchSemester1_' + hidden[i]).value = '0';
    }
}

// The ids of a list's choice, or all of its ids when "-All-" is chosen.
function chosenIds(name) {
    var select = document.getElementById('CourseBranchSemester1_' + name), ids = [];
    for (var i = 0; i < select.options.length; i++)
        if (parseInt(select.options[i].value) > 0 && (select.value == '0' || select.value == select.options[i].value))
            ids.push(parseInt(select.options[i].value));
    return ids;
}

function selectedText(name) {
    var select = document.getElementById(name);
    return select == null || select.selectedIndex < 0 ? '' : select.options[select.selectedIndex].text;
}

function ShowAbsents() {
    var date = document.getElementById('txtDate').value;
    if (getCourseId() == '-1') { alert('Select the course'); return; }
    if (date == '') { alert('Enter the date'); return; }
    var branches = chosenIds('ddlBranch'), semesters = chosenIds('ddlSem'), batches = [];
    if (branches.length == 0 || semesters.length == 0) { alert('Select the branch and semester'); return; }
    // each semester's batch (year of joining), by which the report finds the number of sections
    var classes = AjaxGeneral.GetBranchSections(getCourseId());
    if (classes.error != null) { alert(classes.error.Message); return; }
    for (var j = 0; j < semesters.length; j++) {
        batches.push(0);
        for (var k = 0; k < classes.value.Rows.length; k++)
            if (classes.value.Rows[k].SemesterId == semesters[j]) batches[j] = classes.value.Rows[k].Batch;
    }
    var period = document.getElementById('ddlPeriods');
    var periodId = period == null ? 0 : (parseInt(period.value) || 0);
    var days = parseInt(document.getElementById('txtNoOfDays').value) || 1;
    var res = Academics_AbsentiesReport.ShowAbsentiesReport(parseInt(getCourseId()), selectedText('CourseBranchSemester1_ddlCourse'),
        branches, selectedText('CourseBranchSemester1_ddlBranch'), semesters, selectedText('CourseBranchSemester1_ddlSem'), date,
        document.getElementById('chkOnlyHostel').checked ? 'Y' : 'N', periodId, selectedText('ddlPeriods'), days, true, batches, -1);
    document.getElementById('tblabsents').innerHTML = res.error == null ? res.value : res.error.Message;
    ResizeIFrame();
}

$(function () {
    $('#txtDate').datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
});
